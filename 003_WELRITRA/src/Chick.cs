/*
 * An Animal subclass with no members; all of its behavior comes from Animal.
 */
using UnityEngine;

public class Chick : Animal
{

}
