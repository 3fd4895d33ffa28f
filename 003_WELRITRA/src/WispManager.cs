/*
 * A ParrotManager with no additions of its own.
 */
using UnityEngine;

public class WispManager : ParrotManager
{
}
