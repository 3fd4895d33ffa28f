using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    [RequireComponent(typeof (UnityEngine.AI.NavMeshAgent))]
    [RequireComponent(typeof (ThirdPersonCharacter))]
    public class AICharacterControl : MonoBehaviour
    {
        public UnityEngine.AI.NavMeshAgent agent { get; private set; }             // the navmesh agent required for the path finding
        public ThirdPersonCharacter character { get; private set; } // the character we are controlling
        public Transform target;                                    // target to aim for
        float defaultAgentSpeed;

        float _speedMult = 1f;
        public float speedMult
        {
            get
            {
                return _speedMult;
            }
            set
            {
                // The multiplier scales the agent's original speed, not its current speed, so
                // repeated sets do not compound. It needs Awake to have run first.
                agent.speed = value * defaultAgentSpeed;
                _speedMult = value;
            }
        }

        void Awake()
        {
            // get the components on the object we need ( should not be null due to require component so no need to check )
            agent = GetComponentInChildren<UnityEngine.AI.NavMeshAgent>();
            character = GetComponent<ThirdPersonCharacter>();
            defaultAgentSpeed = agent.speed;
            // Rotation comes from the character, not from the agent.
            agent.updateRotation = false;
            agent.updatePosition = true;
        }
        public void MoveTo(Vector3 pos)
        {
            // Only moves the marker, so target must already be assigned; the agent steers to the
            // unlifted position.
            target.position = pos + new Vector3(0, 0.1f, 0); // Add a small upwards so the target is not on the ground.
            agent.SetDestination(pos);
        }
        private void Update()
        {
            // Inside the stopping distance the character gets zero velocity, so it stops moving.
            if (agent.remainingDistance > agent.stoppingDistance)
                character.Move(agent.desiredVelocity, false, false);
            else
                character.Move(Vector3.zero, false, false);
        }

        public void SetTarget(Transform target)
        {
            this.target = target;
        }
    }
}
