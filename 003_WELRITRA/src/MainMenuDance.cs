/*
 * Turns a main menu scene into a small scripted show. Awake stops sequential scaling and talking,
 * makes the birds dance at a fixed speed, starts the sun animation partway through and hides the
 * global canvas. Two Invoke calls then time the dialogue: one line after 0.1 seconds, and a walk
 * plus a second line after speakDelay seconds.
 */
using UnityEngine;

public class MainMenuDance : MonoBehaviour
{
    public ScaleUpSequentially scaleUpSequentially;
    public PersonSpawner personSpawner;
    public Animator[] birds;
    public Character speaker;
    public Character malePerson;
    public Animator sun;
    public float speakDelay = 16.2f;

    void Awake()
    {
        scaleUpSequentially.enabled = false;
        personSpawner.allowTalking = false;

        foreach (Animator a in birds)
        {
            a.SetBool("isDancing", true);
            // Setting both bounds to 1 fixes each bird's random playback speed at normal speed.
            a.GetComponent<PlayAnimationAtRandomTime>().minSpeed = a.GetComponent<PlayAnimationAtRandomTime>().maxSpeed = 1;
        }

        // Plays the sun animation from 10% of its normalized time.
        sun.Play(0, -1, 0.1f);

        GameObject.Find("CanvasGlobal").GetComponent<Canvas>().enabled = false;

        Invoke("maleSpeak", 0.1f);
        Invoke("moveAndSpeak", speakDelay);
    }

    void maleSpeak()
    {
        // Talking is enabled only around this one call and disabled right after, so other spawned
        // people stay quiet; moveAndSpeak later leaves it enabled.
        personSpawner.allowTalking = true;
        malePerson.speaker.speak("They call this the Main Menu. What does that mean?", -1);
        personSpawner.allowTalking = false;
    }

    void moveAndSpeak()
    {
        // Enables the agent, then sends the speaker to the fixed world point (3, 0, -2).
        speaker.agentAi.enabled = true;
        speaker.agentAi.MoveForCinematics(new Vector3(3, 0, -2));
        personSpawner.allowTalking = true;
        speaker.speaker.speak("Weird. The day night cycle is really fast here.", -1);
    }
}
