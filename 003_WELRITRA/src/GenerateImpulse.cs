/*
 * Fires the Cinemachine impulse each time the object is enabled, if screen shake is on; Reset
 * fills in the source.
 */
using UnityEngine;
using Cinemachine;

[RequireComponent( typeof(CinemachineImpulseSource) )]
public class GenerateImpulse : MonoBehaviour
{

    public CinemachineImpulseSource cinemachineImpulseSource;

    void Reset() {

        cinemachineImpulseSource = GetComponent<CinemachineImpulseSource>();

    }

    void OnEnable()
    {

        if ( SaveLoad.settings.ScreenShake ) {

            cinemachineImpulseSource.GenerateImpulse();

        }

	}


}
