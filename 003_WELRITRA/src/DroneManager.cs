/*
 * A parrot manager subtype that adds no members of its own.
 */
using UnityEngine;

public class DroneManager : ParrotManager
{
	
}
