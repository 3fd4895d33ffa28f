/*
 * Declares an empty MonoBehaviour, so adding it to an object does nothing.
 */
using UnityEngine;

public class SetScriptableObjectIcons : MonoBehaviour
{
}
