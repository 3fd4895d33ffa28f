// Stand-in for the Standard Assets third-person character (as the game changed it): plain fields; Move only
// records whether the character is asked to move, nothing is animated or simulated (see README).
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public partial class ThirdPersonCharacter : MonoBehaviour
    {
        public float moveSpeed = 2f;
        public float m_MoveSpeedMultiplier = 1f;
        public float m_AnimSpeedMultiplier = 1f;
        public bool allowAnimations = true;
        public bool isRunning;
        public bool isOnLadder;
        public bool isMoving;
        [SerializeField] bool m_IsGrounded = true;

        public bool IsGrounded
        {
            get { return m_IsGrounded; }
        }

        public float GetMoveSpeed()
        {
            return moveSpeed * m_MoveSpeedMultiplier;
        }

        public void Move(Vector3 move, bool crouch, bool jump)
        {
            isMoving = move != Vector3.zero;
        }
    }

    public partial class ThirdPersonUserControl : MonoBehaviour
    {
        public bool canMove = true;
        public bool goRight;
        public bool goUp;
        public Vector3 m_Move_Public;
    }
}
