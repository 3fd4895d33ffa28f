/*
 * Declares a peacock as an Animal with no behavior of its own.
 */
using UnityEngine;

public class Peacock : Animal
{
}
