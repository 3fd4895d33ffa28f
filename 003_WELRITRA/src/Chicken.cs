/*
 * An Animal subclass that adds nothing; it relies entirely on the Animal base class.
 */
using UnityEngine;

public class Chicken : Animal
{

}
