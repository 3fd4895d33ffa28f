/*
 * Display model of the air engine used during the build sequence. Activate lights its fire, light
 * and rotators, and PlayAnimationsAndAudio enables the child animators and starts the sound.
 * Deactivate records the build in the save data, reveals the fly button and removes the object.
 * Start destroys it if the engine is already built, so it only persists until the first build.
 */
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public class FakeAirEngine : MonoBehaviour
{
    public GameObject fire;
    public AudioSource audioSource;
    public new Light light;

    /// <summary>
    /// CostPopup waits this long after starting the animations before switching to the real engine.
    /// </summary>
    public float animationDuration = 9f;

    private void Start()
    {
        if (Application.isEditor)
        {
            // In the editor with autoLaunchInAwake set, the built flag is cleared first so the
            // object survives the check below.
            if (FindObjectOfType<CostPopup>().autoLaunchInAwake)
            {
                Game.current.hasBuiltAirengine = false;
                print("Editor Test: hasBuiltAirengine = false");
            }
        }


        if (Game.current.hasBuiltAirengine)
        {
            Destroy(gameObject);
        }
    }

    public void Activate()
    {
        fire.SetActive(true);
        light.gameObject.SetActive(true);

        foreach(var rs in GetComponentsInChildren<RotateScript>())
        {
            rs.enabled = true;
        }
    }

    public void ActivateSecondaryFires()
    {
        StartCoroutine(ActivateSecondaryFiresCR());
    }

    public void Deactivate()
    {
        Game.current.hasBuiltAirengine = true;
        Game.current.dayBuiltAirEngine = Game.current.daysSurvived;

        AirUI.instance.flyButton.gameObject.SetActive(true);

        Destroy(gameObject);
    }

    public void PlayAnimationsAndAudio()
    {
        Animator[] animators = GetComponentsInChildren<Animator>();
        foreach (Animator anim in animators)
        {
            anim.enabled = true;
        }
        audioSource.Play();
    }

    IEnumerator ActivateSecondaryFiresCR()
    {
        ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem ps in pss)
        {
            ps.gameObject.SetActive(true);
            // Switches particle children on one at a time, including inactive ones, with a random
            // 0.04 to 0.12 s gap between them.
            yield return new WaitForSeconds(Random.Range(0.04f, 0.12f));
        }
    }
}
