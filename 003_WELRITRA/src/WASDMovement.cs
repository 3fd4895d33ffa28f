/*
 * Moves and turns this object with the direction keys, relative to the main camera's facing, and
 * reports through isMoving whether it moved. Input is ignored while the player types in an input
 * field.
 */
using UnityEngine;

public class WASDMovement : MonoBehaviour
{
    public float speed = 5f;
    public float turnSpeed = 30f;


    public bool isMoving { get; private set; }
    
    public bool lerp = true;

    private Transform cam;

    private void Start()
    {
        
        cam = Camera.main.transform;
    }

    void Update()
    {
        if (Toolbox.instance && Toolbox.instance.inputFieldManager.isTypingInInputField)
        {
            return; 
        }

        float horizontal = 0;
        float vertical = 0;


        // Only the first held key counts, in the order left, right, up, down, so there are no
        // diagonals and left beats up.
        if (Input.GetKey(SaveLoad.shortcutKeys.left))
        {
            horizontal = -1f;
        }
        else if (Input.GetKey(SaveLoad.shortcutKeys.right))
        {
            horizontal = 1f;
        }
        else if (Input.GetKey(SaveLoad.shortcutKeys.up))
        {
            vertical = 1f;
        }
        else if (Input.GetKey(SaveLoad.shortcutKeys.down))
        {
            vertical = -1f;
        }


        // hack: for now i'm just flatting the camera forward vector... this will work for isometric games only... for FPS games you need to apply the full magnitude of the camera forward vector
        Vector3 forwardMovementRelativeToCameraDirection = Vector3.Scale(cam.forward, new Vector3(1, 0, 1)).normalized;
        // Forward was flattened onto the ground and normalized so camera tilt does not change
        // speed. A camera looking straight down gives a zero forward, so up and down then do
        // nothing.
        Vector3 movementDirection = vertical * forwardMovementRelativeToCameraDirection + horizontal * cam.right;
        if (!lerp)
        {
            movementDirection = (float)RoundToNearestZeroOrOne(vertical) * forwardMovementRelativeToCameraDirection + (float)RoundToNearestZeroOrOne(horizontal) * cam.right;
        }


        if (movementDirection != Vector3.zero)
        {
            Quaternion targetRotation = Quaternion.LookRotation(movementDirection, Vector3.up);
            // The turn covers turnSpeed times frame time of the remaining angle, e.g. 30 × 0.016 ≈
            // 0.48 per frame.
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, turnSpeed * Time.deltaTime);
            transform.Translate(movementDirection * speed * Time.deltaTime, Space.World);
            isMoving = true;
        }
        else
        {
            isMoving = false;
        }
    }

    /// <summary>
    /// Returns the sign of value, e.g. 0.3 gives 1.
    /// </summary>
    int RoundToNearestZeroOrOne(float value)
    {
        if(value == 0)
        {
            return 0;
        }
        else if (value > 0)
        {
            return 1;
        }
        
        return -1;
        
    }
}
