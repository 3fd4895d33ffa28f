/*
 * Each frame, drives a mouse's running animation from its agent velocity and sets its movement
 * speed from equipment and research.
 */
using System;
using Photon.Pun;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

public class Mouse : Animal
{
    public Animator[] animators;
    public NavMeshAgent agent;
    public Character c;

    private void Reset()
    {
        animators = GetComponentsInChildren<Animator>();
        agent = GetComponent<NavMeshAgent>();
        c = GetComponent<Character>();
    }


    private void Start()
    {
        if (Toolbox.instance.hasStarted)
        {
            PlaySound();
        }
    }

    private void Update()
    {
        foreach (Animator anim in animators)
        {
            // Counts as running above a squared speed of 0.01, which is 0.1 units per second.
            anim.SetBool("isRunning", agent.velocity.sqrMagnitude > 0.01f);
        }


        float mouseSpeedPerTraitAccessory = 1 + (c.equipEffects.speed * 0.25f);
        float mouseStatBonus = 1 + ((float)Toolbox.instance.researchManager.GetTotalPowerOfResearch(ResearchType.Mouse_Movement_Speed_Increase) / 100);

        // Example: equipment speed 2 and research power 20 give 1.5 × 1.2, which is 1.8 times the
        // base move speed.
        c.totalSpeedMult = 1 * mouseSpeedPerTraitAccessory * mouseStatBonus;
        c.agent.speed = c.baseMoveSpeed * c.totalSpeedMult;
    }
}
