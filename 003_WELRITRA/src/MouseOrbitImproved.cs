/*
 * Orbits a camera around a target using mouse, shortcut-key, wheel and keypad input, and each
 * LateUpdate places it distance behind a pivot along yaw x and pitch y. With lerp on, the pivot is
 * a detached followTarget that trails the target; otherwise it is the target itself. distance
 * eases toward targetDistance, which input and the zoom coroutines set, and optional collision
 * pulls the camera in. Tilting below the horizon shortens the distance and raises the pivot, and
 * the distance also drives depth of field on the post-processing profile.
 */
using System.Collections;
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Serialization;
using UnityEngine.UI;

[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]
public class MouseOrbitImproved : MonoBehaviour
{
    /// <summary>
    /// Named cameras, by their index in Toolbox.vcams.
    /// </summary>
    public enum CameraPositions { nestCam = 16 }

    // ============================================
    //   GOAL:
    //   - camera points towards the target object in the center of the screen, so it will be like it's orbitting
    // ============================================
    public Transform target;

    [Tooltip("an empty null object inside the player character. this obj will lag behind the PC")]
    public Transform followTarget;

    public Vector3 offset = new Vector3(0, 0, 0);

    public float distance = 5.0f;
    /// <summary>
    /// Zoom goal: the wheel, keypad and zoom methods write it, and LateUpdate eases distance toward
    /// it.
    /// </summary>
    private float targetDistance; // we lerp to this

    [Header("Screen X,Y")] public bool dontCentralize;
    [Tooltip("By default, camera will centralize on center of target. but if u put 1, camera points 1m to the screen-right of object")]
    public float screenX;

    /// <summary>
    /// When true, the over-UI check is skipped, so input is taken even with the pointer on UI.
    /// </summary>
    public bool ignoreUI; // should not pan/rotate/zoom if just clicking on a UI

    [Header("Camera Orbit")] public bool alwaysUseRightMouseToRotate;

    [Header("Orbit")] public float xSpeed = 120.0f;
    public float ySpeed = 120.0f;
    public float orbitSpeedMultiplier = 1f;
    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;

    private Vector3 offsetWhenBelowGround;
    
    [Header("Zoom")] public float distanceMin = .5f;
    public float distanceMax = 15f;
    public float mouseWheelSensitivity = 1f;
    public float mouseWheelLerpPower = 10f;

    public bool ignoreColliders = true;

    public bool allowShortcutKeysToRotateCamera = true;
    [Tooltip("degrees per second rotateX when holding down shortcut keys")]
    public float shortcutKeyRotateSpeed = 90f;

    public bool loadLastSavedCameraRotation = true;

    [Header("Camera easing")]
    [Tooltip("if we enable lerp, we will ease into targetPos instead of snapping the camera, but followTarget must be assigned")]
    public bool lerp;
    public float lerpPower = 5;
    public float maxDistanceAway;

    [Header("Look At the Sky when below ground level")]
    public bool canLookUpAtSky = true;

    [Tooltip("When y is below this value, we begin to look up")]
    public float softCapMinY = 5;  // When Y is below this, we begin to look up
    [Tooltip("How much to look up by when we are below the soft cap min Y")]
    public float softCapYHeightIncrease = 0.001f; // how much to look up by when we are below the soft cap min Y

    /// <summary>
    /// Yaw in degrees, which input adds to without bound; y is pitch, clamped by ClampAngle after
    /// mouse input.
    /// </summary>
    public float x { get; private set; }
    public float y { get; private set; }
    private Rigidbody rigidbodycam;

    
    [SerializeField] [MinMaxSlider(0, 300)] 
    private Vector2 dofStrengthMinMax = new(30, 120);

    private bool allowOrbitting = true;
    private float defaultX;
    private float defaultY;
    private float defaultDistance;
    private float zoomLerpDuration = 0.3f;

    public PostProcessProfile profile;
    public DepthOfField dof;

    /// <summary>
    /// Takes the starting rotation as the defaults and unparents followTarget so it can trail the
    /// target in world space. In game scenes it restores a saved rotation, wrapping yaw into one
    /// turn, e.g. 725 becomes 5.
    /// </summary>
    private void Start()
    {
        var angles = transform.eulerAngles;
        defaultX = x = angles.y;
        defaultY = y = angles.x;

        rigidbodycam = GetComponent<Rigidbody>();
        if (rigidbodycam != null) rigidbodycam.freezeRotation = true;

        // Leaves dof null if the profile has no DepthOfField, in which case the depth-of-field
        // code is skipped.
        profile.TryGetSettings(out dof);


        // detach follow target lerp
        if (followTarget != null)
            followTarget.SetParent(null);


        defaultDistance = targetDistance = distance;
        // A saved rotation is restored only when both angles are nonzero.
        if (loadLastSavedCameraRotation && Game.current != null && Game.current.cameraX != 0 && Game.current.cameraY != 0 && Scenes.isGameScene)
            SetXY(Game.current.cameraX % 360, Game.current.cameraY);
        
        
    }

    public void ResetToDefault()
    {
        SetXY(defaultX, defaultY);
        SetZoomDistance(defaultDistance);
    }

    void OnDestroy()
    {
        if (dof != null)
        {
            dof.focusDistance.value = 10f;
            dof.focalLength.value = 120;
        }
    }

    public void disableOrbitting()
    {
        allowOrbitting = false;
    }

    public void enableOrbitting()
    {
        allowOrbitting = true;
    }

    public void SetXY(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// Setting both values leaves LateUpdate nothing to ease, so the next frame is already at dist.
    /// </summary>
    public void SetZoomDistanceInstantly(float dist)
    {
        distance = targetDistance = dist;
    }

    /// <summary>
    /// Moves the trailing pivot onto the target so the camera does not sweep across from its old
    /// spot.
    /// </summary>
    public void InstantlyTeleportToTarget()
    {
        followTarget.position = target.position;
    }


    private bool skipReceivingInputThisFrame;
    /// <summary>
    /// Regaining focus skips one LateUpdate, so that frame's input is not applied.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            // if pressing esc, regain focus, can happen on browsers, stop player from moving
            skipReceivingInputThisFrame = true;
        }
    }

    void LateUpdate()
    {
        if (skipReceivingInputThisFrame)
        {
            skipReceivingInputThisFrame = false;
            
            // a bug that happens when switching windows and switching back from browser
            return;
        }
        
        // The pivot for this frame is the trailing followTarget when lerp is on, otherwise the
        // target; nothing happens if it is missing.
        var follow = lerp ? followTarget : target;
        if (!follow) return;

        // Mouse button 1 is right and 2 is middle; the right button is used when forced here or
        // chosen in settings.
        if (Input.GetMouseButton((alwaysUseRightMouseToRotate || SaveLoad.settings.RightMouseToRotateCamera) ? 1 : 2) && allowOrbitting)
        {
            if (ignoreUI || !checkIfMouseOverUI(0))
            {
                x += Input.GetAxis("Mouse X") * xSpeed * orbitSpeedMultiplier * SaveLoad.settings.CameraSensitivity;
                y -= Input.GetAxis("Mouse Y") * ySpeed * orbitSpeedMultiplier * SaveLoad.settings.CameraSensitivity;

                y = ClampAngle(y, yMinLimit, yMaxLimit);
            }
        }
        if (allowShortcutKeysToRotateCamera)
        {
            if (SaveLoad.shortcutKeys.rotateLeftKey != KeyCode.None && Input.GetKey(SaveLoad.shortcutKeys.rotateLeftKey))
            {
                // Unscaled time keeps key rotation working while the time scale is 0.
                x += Time.unscaledDeltaTime * shortcutKeyRotateSpeed;
            }
            if (SaveLoad.shortcutKeys.rotateRightKey != KeyCode.None && Input.GetKey(SaveLoad.shortcutKeys.rotateRightKey))
            {
                x -= Time.unscaledDeltaTime * shortcutKeyRotateSpeed;
            }
        }

        float lookUpOnEarth = 1;
        if (y < 0 && canLookUpAtSky)
        {
            // Below the horizon the distance factor falls from 1 at y 0 to 0.2 at yMinLimit; e.g.
            // with yMinLimit -20 and y -10, (1 - 0.5) * 0.8 + 0.2 = 0.6.
            lookUpOnEarth = ((1-Mathf.Abs(y / yMinLimit)) * 0.8f) + 0.2f;
        }
        
        var rotation = Quaternion.Euler(y, x, 0);

        if (Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            if (ignoreUI || !checkIfMouseOverUI(0))
            {
                // Subtracting the wheel axis makes scrolling forward zoom in.
                targetDistance = Mathf.Clamp(targetDistance - Input.GetAxis("Mouse ScrollWheel") * mouseWheelSensitivity,
                    distanceMin, distanceMax);
            }
        }

        // Keypad steps scale by 0.9 and by about 1/0.9, so one step in and one step out return to
        // the same distance unless clamped.
        if (Input.GetKeyDown(KeyCode.KeypadPlus))
        {
            // zoom in
            targetDistance = Mathf.Clamp(targetDistance * 0.9f, distanceMin, distanceMax);
        }
        else if (Input.GetKeyDown(KeyCode.KeypadMinus))
        {
            // zoom out
            targetDistance = Mathf.Clamp(targetDistance * 1.1111112f, distanceMin, distanceMax);
        }

        // Closes a fraction mouseWheelLerpPower * deltaTime of the gap each frame, and the look-up
        // factor applies on top every frame, so a negative pitch keeps pulling the camera in.
        distance = Mathf.Lerp(distance, targetDistance, mouseWheelLerpPower * Time.deltaTime) * lookUpOnEarth;
        // This floor of 1 overrides a distanceMin below 1, such as the default 0.5.
        if (distance < 1) distance = 1;

        // Pulls the camera in to the first collider between the pivot and the desired camera
        // position.
        var castDistance = distance;
        // Casts from the pivot to the desired camera spot; the first hit shortens the distance so
        // the camera sits in front of it.
        if (!ignoreColliders && Physics.Linecast(follow.position + offset, rotation * new Vector3(0.0f, 0.0f, -distance) + follow.position + offset, out var hit))
            castDistance = hit.distance;

        var negDistance = new Vector3(0.0f, 0.0f, -castDistance);
        // rotation * (0, 0, -d) is d metres back along the view direction, so the camera faces the
        // pivot plus offset.
        var position = rotation * negDistance + follow.position + offset;

        transform.rotation = rotation;

        // Shifts sideways along the main camera's right axis without changing rotation, so the
        // pivot sits screenX metres off centre.
        if (dontCentralize) position += Camera.main.transform.right * screenX;

        transform.position = position;

        if (lerp) // Lerp logic
        {
            // A maxDistanceAway of 0.01 or less always chases; otherwise the pivot moves only once
            // it is farther than that distance, compared squared, e.g. 2 against a squared gap
            // above 4.
            if (maxDistanceAway <= 0.01f ||
                (followTarget.position - target.transform.position).sqrMagnitude >
                maxDistanceAway * maxDistanceAway)
            {
                followTarget.position =
                    Vector3.Lerp(followTarget.position, target.transform.position, lerpPower * Time.deltaTime);
            }

            if (y < softCapMinY && canLookUpAtSky)
            {
                // Raises the pivot each frame the pitch is under softCapMinY, more the lower it
                // goes; e.g. softCapMinY 5 and y -15 add 20 * 0.001 = 0.02 per frame, working
                // against the pull back toward the target.
                offsetWhenBelowGround.y = (softCapMinY - y) * softCapYHeightIncrease;
                followTarget.position += offsetWhenBelowGround;
            }
        }

        // handle camera depth of field
        if(dof != null)
        {
            dof.focusDistance.value = distance;
            // Focus follows the camera distance, and focal length rises linearly, e.g. distance 5
            // with 30..120 gives 75; Lerp clamps at distance 10.
            dof.focalLength.value = Mathf.Lerp(dofStrengthMinMax.x, dofStrengthMinMax.y, distance / 10);
            if (y <= 2)
            {
                dof.focalLength.value = 0;
            }
        }

    }

    /// <summary>
    /// Stops any running ease first, then eases back to the start rotation and the default distance
    /// together.
    /// </summary>
    public void ResetOrientation()
    {
        StopAllCoroutines();
        StartCoroutine(ResetOrientationCR());
        StartCoroutine(SetZoomDistanceCR(defaultDistance));
    }

    IEnumerator ResetOrientationCR()
    {
        float elapsed = 0;
        while (elapsed < 1f)
        {
            // t reaches 1 after about 0.3 seconds; lerping from the current value with a rising t
            // eases out and lands exactly on the default.
            elapsed += Time.deltaTime / 0.3f;
            x = Mathf.Lerp(x, defaultX, elapsed);
            y = Mathf.Lerp(y, defaultY, elapsed);
            yield return null;
        }
    }

    public void SetZoomDistance(float dist, float lerpDuration = 0.3f)
    {
        StopAllCoroutines();
        zoomLerpDuration = lerpDuration;
        StartCoroutine(SetZoomDistanceCR(dist));
    }

    IEnumerator SetZoomDistanceCR(float dist)
    {
        float elapsed = 0;
        while (elapsed < 1f)
        {
            // With any nonzero frame time, a duration of 0 makes the step infinite, so the first
            // frame lands on dist.
            elapsed += Time.deltaTime / zoomLerpDuration;
            // Writing targetDistance as well keeps LateUpdate's own easing from pulling back
            // toward the old goal.
            distance = targetDistance = Mathf.Lerp(distance, dist, elapsed);
            yield return null;
        }
    }

    /// <summary>
    /// Wraps once by 360 and then clamps; e.g. 370 becomes 10, which lies inside -20..80.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// Raycasts all UI under the mouse; a single hit whose name starts with GridButton does not
    /// count, so grid buttons still let the camera move.
    /// </summary>
    public static bool checkIfMouseOverUI(int touchId)
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        if (results.Count == 1)
        {
            // Make GridButton not stop the camera movement
            if(results[0].gameObject.name.Length >= 10)
                if(results[0].gameObject.name.Substring(0, 10) == "GridButton")
                    return false;
        }

        return results.Count > 0;
    }
}
