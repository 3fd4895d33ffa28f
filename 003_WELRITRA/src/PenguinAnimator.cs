using UnityEngine;

public class PenguinAnimator : MonoBehaviour
{
    public Animator[] animators;

    UnityEngine.AI.NavMeshAgent agent;
    // Start is called before the first frame update
    void Start()
    {
        // Falls back to the child animators when none are assigned in the inspector.
        if (animators.Length == 0) animators = GetComponentsInChildren<Animator>();

        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        foreach (var animator in animators)
        {
            // Checks agent.enabled first because remainingDistance may not be read on a disabled
            // agent.
            animator.SetBool("isRunning", agent.enabled && agent.remainingDistance > agent.stoppingDistance);            
        }
    }
}
