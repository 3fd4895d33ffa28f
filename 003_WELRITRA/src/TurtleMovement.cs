/*
 * Moves a rigidbody character from keyboard axes, relative to the camera. Update reads input,
 * checks the ground and handles jumps, storing moveInput and isGrounded. FixedUpdate uses them to
 * set horizontal velocity, turn toward the movement and add extra gravity while airborne. Vertical
 * velocity is left to physics except when a jump resets it.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class TurtleMovement : MonoBehaviour
{
    [Header("Refs")]
    public Rigidbody rb;
    public Animator animator;
    public Transform groundCheck;
    /// <summary>
    /// ~0 sets every bit, so all layers count as ground by default.
    /// </summary>
    public LayerMask groundLayer = ~0;
    public Camera cam;
    /// <summary>
    /// Added as a multiple of Physics.gravity while airborne; 1 doubles gravity in the air, and 0
    /// or less adds none.
    /// </summary>
    public float extraGravity;

    [Header("Tuning")]
    public float moveSpeed = 5f;
    /// <summary>
    /// The Slerp fraction per physics step is rotationLerp * fixedDeltaTime; 10 with a 0.02 s step
    /// turns 20% of the remaining angle each step.
    /// </summary>
    public float rotationLerp = 10f;
    public float jumpForce = 7f;
    public float groundCheckRadius = 0.2f;

    Vector3 moveInput;  // x,z in world plane
    bool isGrounded;

    void Awake()
    {
        // Fills references left empty in the inspector; cam stays null if no camera is tagged
        // MainCamera.
        if (!rb) rb = GetComponent<Rigidbody>();
        if (!animator) animator = GetComponent<Animator>();
        if (!cam) cam = Camera.main;
    }

    /// <summary>
    /// Jump input is read here because GetKeyDown holds for one frame only and could be missed
    /// between physics steps.
    /// </summary>
    void Update()
    {
        // Read raw axes
        float x = Input.GetAxisRaw("Horizontal");
        float z = Input.GetAxisRaw("Vertical");
        moveInput = new Vector3(x, 0f, z);

        // Clamp to unit length
        moveInput = Vector3.ClampMagnitude(moveInput, 1f);

        // Ground check
        isGrounded = CheckGrounded();

        // Jump
        if (Input.GetKeyDown(KeyCode.Space) && isGrounded)
            Jump();

        // Animator speed
        if (animator)
        {
            float horizontalSpeed = new Vector2(rb.velocity.x, rb.velocity.z).magnitude;
            // The isFlying flag follows horizontal speed only, so jumping or falling in place
            // leaves it false.
            animator.SetBool("isFlying", horizontalSpeed > 0.1f);
        }
    }

    void FixedUpdate()
    {
        // Camera-relative movement vector
        Vector3 desired = GetCameraRelativeMove(moveInput);

        // Apply horizontal velocity while preserving vertical from jump/gravity
        Vector3 targetVel = desired * moveSpeed;
        // Horizontal velocity is replaced each step, so there is no acceleration or sliding;
        // vertical velocity is kept for jumps and gravity.
        rb.velocity = new Vector3(targetVel.x, rb.velocity.y, targetVel.z);

        // Face movement
        if (desired.sqrMagnitude > 0.0001f)
        {
            // Reached only for non-trivial movement, so the turtle keeps its facing when idle and
            // LookRotation never gets a zero vector.
            Quaternion targetRot = Quaternion.LookRotation(desired, Vector3.up);
            rb.rotation = Quaternion.Slerp(rb.rotation, targetRot, rotationLerp * Time.fixedDeltaTime);
        }

        if (!isGrounded && extraGravity > 0)
        {
            rb.AddForce(Physics.gravity * extraGravity, ForceMode.Acceleration);
        }
    }

    /// <summary>
    /// Converts input (x right, z forward) into camera-relative world space and normalizes.
    /// </summary>
    Vector3 GetCameraRelativeMove(Vector3 input)
    {
        if (!cam) cam = Camera.main;

        Vector3 camForward = cam ? cam.transform.forward : Vector3.forward;
        Vector3 camRight = cam ? cam.transform.right : Vector3.right;

        // Zeroing y before normalizing keeps the speed the same when the camera tilts.
        camForward.y = 0f; camRight.y = 0f;
        camForward.Normalize();
        camRight.Normalize();

        // We want W (input.z = +1) to move forward relative to camera
        Vector3 worldMove = camForward * input.z + camRight * input.x;

        // No input gives zero; any other input, even a small one, comes out at full length.
        if (worldMove.sqrMagnitude > 1e-6f)
            return worldMove.normalized;

        return Vector3.zero;
    }

    bool CheckGrounded()
    {
        if (groundCheck)
            return Physics.CheckSphere(groundCheck.position, groundCheckRadius, groundLayer, QueryTriggerInteraction.Ignore);
        // Fallback: small ray down
        float rayLen = 0.3f;
        // Without a groundCheck, a 0.3 ray starting 0.1 above the pivot finds ground up to 0.2
        // below it.
        return Physics.Raycast(transform.position + Vector3.up * 0.1f, Vector3.down, rayLen, groundLayer, QueryTriggerInteraction.Ignore);
    }

    void Jump()
    {
        // Cancel existing vertical velocity so higher-speed moving doesn't reduce jump height.
        rb.velocity = new Vector3(rb.velocity.x, 0f, rb.velocity.z);
        // An impulse changes velocity by jumpForce divided by the rigidbody mass.
        rb.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);

        if (animator)
            animator.Play("Jump");
    }

    /// <summary>
    /// Draws the ground-check sphere in the editor while the object is selected.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        if (groundCheck)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(groundCheck.position, groundCheckRadius);
        }
    }
}
