/*
 * Publishes itself in Awake as the static instance, exposing its PlayerScript.
 */
using NaughtyAttributes;
using UnityEngine;

public class LocalPlayer : MonoBehaviour
{
    public static LocalPlayer instance;

    [Tooltip("Reference to PlayerScript component. Variable name shortened for easy typing.")]
    public PlayerScript ps;

    private void Awake()
    {
        instance = this;
    }

}
