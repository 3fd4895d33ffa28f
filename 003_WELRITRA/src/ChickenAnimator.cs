/*
 * Drives a wandering animal's animator from its Wanderer. Each time movement starts, it picks
 * walking or running at random. Walking sets the agent speed to a quarter of the base speed
 * captured in Start, and running uses the full base speed. When movement stops, both animator
 * flags are cleared.
 */
using UnityEngine;

public class ChickenAnimator : MonoBehaviour
{
    Wanderer wanderer;
    Animator animator;

    private void Start()
    {
        wanderer = GetComponent<Wanderer>();
        animator = GetComponent<Animator>();
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        baseMoveSpeed = agent.speed;
    }

    UnityEngine.AI.NavMeshAgent agent;
    float baseMoveSpeed;
    bool isMoving;
    private void Update()
    {
        // Acts only on changes, so the random choice is made once per move rather than every
        // frame.
        if (wanderer.isMoving != isMoving)
        {
            isMoving = wanderer.isMoving;
            if (isMoving)
            {
                isMoving = true;
                bool walking = Random.Range(0, 2) == 0;
                agent.speed = baseMoveSpeed * (walking ? 0.25f : 1f);
                animator.SetBool(walking ? "isWalking" : "isRunning", true);
            }
            else
            {
                animator.SetBool("isWalking", false);
                animator.SetBool("isRunning", false);
            }
        }
    }
}
