/*
 * An empty component that, through RequireComponent, makes Unity add a LocalizeStringEvent to its
 * object.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;

[RequireComponent(typeof(LocalizeStringEvent))]
public class SetLocalizeStringEvent : MonoBehaviour
{
}
