/*
 * Slows a falling character with a balloon: once the air engine is built, being off the ground
 * below maxHeight raises Rigidbody drag at once and shows the balloon after half a second of
 * falling. Landing, dropping to minHeight or reaching maxHeight resets balloon, drag and timer.
 * FloatUp instead lifts the character at a fixed speed, and on reaching maxHeight the local player
 * is teleported onto the air engine. Recent or current jetpack use cancels all of it each frame.
 */
using System;
using NaughtyAttributes;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class FloatDown : MonoBehaviour
{
    [Tooltip("Min = Height at which the balloon will disappear\nMax = Height at which the balloon will appear")]
    [MinMaxSlider(1, 10)] public Vector2 heightRange = new Vector2(2, 8);
    [Range(0, 20)]
    [Tooltip("Higher value = fall slower. 0 = fall at default speed of gravity")]
    public float balloonDrag = 10;
    public GameObject balloon;

    [Tooltip("Purely visual. A value of 0.5 means you must be falling for at least 0.5 seconds before the balloon appears. This prevents issues where the balloon appears for half a frame when you're just descending a flight of stairs.")]
    private float durationFallingBeforeShowBalloon = 0.5f;
    private float durationFalling;
    private Rigidbody rb;
    private ThirdPersonCharacter tps;
    private Character character;

    public bool isGoingUp;

    public float maxHeight => heightRange.y;
    public float minHeight => heightRange.x;

    private bool hasBalloon => balloon.activeSelf;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        tps = GetComponent<ThirdPersonCharacter>();
        character = GetComponent<Character>();
    }

    void Update()
    {
        if (!Scenes.isGameScene) return;
        // Checks the local player's jetpack; use within the last 1.5 seconds or active flight
        // resets everything and skips the rest of the frame.
        if (PlayerManager.LocalPlayerInstance.playerScript.jetpack.IsJetpackUsedRecently(1.5f) || PlayerManager.LocalPlayerInstance.playerScript.jetpack.isFlying)
        {
            ToggleBalloonsAndSlowFalling(false, 0, 0);
            return;
        }

        if (isGoingUp)
        {
            Vector3 vel = rb.linearVelocity;
            // Vertical speed is forced to 4 every frame of the climb while X and Z keep their
            // values.
            vel.y = 4;

            rb.linearVelocity = vel;
        }

        // Drag applies from the first airborne frame, while the balloon waits until
        // durationFalling reaches the delay; the timer grows only while the balloon is still
        // hidden.
        if (Game.current.hasBuiltAirengine && !balloon.activeSelf && !tps.IsGrounded && transform.position.y < maxHeight)
        {
            if (durationFalling >= durationFallingBeforeShowBalloon)
            {
                balloon.SetActive(true);
            }

            durationFalling += Time.deltaTime;
            rb.linearDamping = balloonDrag;
        }

        // The ride up shows the balloon from its start, so it never counts as falling; its arrival
        // at maxHeight ends it all the same.
        if (durationFalling > 0 || (isGoingUp && transform.position.y >= maxHeight))
        {
            // Any of ground contact, minHeight or maxHeight ends the fall or climb.
            if (tps.IsGrounded || transform.position.y <= minHeight || transform.position.y >= maxHeight)
            {
                ToggleBalloonsAndSlowFalling(false, 0, 0);
                // Only the local player triggers the teleport or landing callbacks.
                if (character.isLocalPlayer)
                {
                    if (transform.position.y >= maxHeight && isGoingUp)
                    {
                        isGoingUp = false;
                        // The climb's speed ends with it (the engine's gravity would end it on the base).
                        rb.linearVelocity = Vector3.zero;
                        Air.instance.TeleportToAirEngine();
                    }
                    else if (tps.IsGrounded || transform.position.y <= minHeight)
                    {
                        Air.instance.JustLandedOnGround();
                    }
                }
            }
        }

        // Don't show balloon while being attached to ladder.
        if (tps.isOnLadder && balloon.activeSelf)
        {
            balloon.SetActive(false);
        }
    }

    /// <summary>
    /// Every call in this file passes false, 0, 0, clearing balloon, drag and timer together.
    /// </summary>
    private void ToggleBalloonsAndSlowFalling(bool activateBaloon, float dragValue, float fallingDuration)
    {
        balloon.SetActive(activateBaloon);
        rb.linearDamping = dragValue;
        durationFalling = fallingDuration;
    }

    public void FloatUp()
    {
        isGoingUp = true;
        balloon.SetActive(true);
        // The engine is moved over the starting spot, keeping its height, before the climb ends
        // with a teleport aboard.
        Air.instance.MoveAirEngineTo(transform.position, false);
    }
}
