// Stand-in for the Standard Assets third-person character (as the game changed it): a small working
// replacement. The user control reads the walking axes relative to the camera each frame; the character
// moves and turns at its move speed. Nothing is animated and no physics acts (see README).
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
            if (move.magnitude > 1f) move.Normalize();
            isMoving = move != Vector3.zero;
            if (!isMoving) return;
            transform.position += move * GetMoveSpeed() * Time.deltaTime;
            transform.rotation = Quaternion.LookRotation(move);
        }
    }

    [RequireComponent(typeof(ThirdPersonCharacter))]
    public partial class ThirdPersonUserControl : MonoBehaviour
    {
        public bool canMove = true;
        public bool goRight;
        public bool goUp;
        public Vector3 m_Move_Public;
        ThirdPersonCharacter m_Character;

        void Start()
        {
            m_Character = GetComponent<ThirdPersonCharacter>();
        }

        void Update()
        {
            float h = goRight ? 1f : Input.GetAxis("Horizontal");
            float v = goUp ? 1f : Input.GetAxis("Vertical");
            Transform cam = Camera.main != null ? Camera.main.transform : null;
            Vector3 forward = cam != null ? Vector3.Scale(cam.forward, new Vector3(1, 0, 1)).normalized : Vector3.forward;
            m_Move_Public = canMove ? v * forward + h * (cam != null ? cam.right : Vector3.right) : Vector3.zero;
            m_Character.Move(m_Move_Public, false, false);
        }
    }
}
