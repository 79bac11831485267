/*
 * Drives an orbiting RTS-style camera around a focus transform, which is either a tracked object
 * or an invisible backup point that the player pans. Each Update gathers pan input from drag or
 * keys and moves only the backup point, turns mouse drag into yaw and pitch angles, reads zoom
 * into a clamped distance, and then places the camera on a sphere around the focus. The tracking
 * property and StopTracking hand the focus back to the backup point at the tracked object's last
 * position. A static instance and a static effects flag let other code reach the live camera and
 * persist the image-effect setting.
 */
using System;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class PlanarCameraController : MonoBehaviour
{

    /// <summary>
    /// Minimum orbit distances: the trailer state allows a much closer camera than normal play.
    /// </summary>
    public const float    videoZoom           = 0.25f;
    public const float    gameZoom            = 2.25f;

    [HideInInspector]
    public bool           allowZoom           = true;
                          [Header("CHANGE THIS TO TOGGLE")]
    public ZoomState      zoom                = ZoomState.game;

    /// <summary>
    /// Set in Awake; the latest camera to wake overwrites it.
    /// </summary>
    public static PlanarCameraController instance;

    public enum ZoomState
    {
        trailer,
        game
    }

    private Transform    _trackingTarget;

    private Collider     levelBounds;

    [NonSerialized]
    public bool          invertRotY          = false;
    [NonSerialized]
    public bool          invertRotX          = false;
                         
    /// <summary>
    /// Created in Start and never tracked itself; it is the point that panning moves and the
    /// fallback focus whenever tracking stops.
    /// </summary>
    private Transform    backupTarget;

    private float        distance            = 1f;
    /// <summary>
    /// Pitch limits in radians (23° to 89°), so the camera always stays above the focus and never
    /// flips over the top.
    /// </summary>
    private float        yMinLimit           = 23f * Mathf.Deg2Rad;
    private float        yMaxLimit           = 89f * Mathf.Deg2Rad;
    private float        speed               = 1f;

    [NonSerialized]
    public bool          currentlyTrackingTarget;   // true if we are tracking something via the _trackingTarget property (as opposed to the alwaysOnObject that gets set automatically)
    private bool         wasTracking;

    // angles in radians
    private float        mouseAngleX;
    private float        mouseAngleY;
    private float        lastMouseAngleX;
    private float        lastMouseAngleY;

    // rotation
    private bool         rotating;
    private bool         hasRotated;
    private Vector2      lastRotatingMousePosition = new Vector2();

    // visual effects (image effects)
    private ScreenOverlay               screenOverlay;
    private VignetteAndChromaticAberration vingette;
    private static bool _showCameraEffects = true;
    /// <summary>
    /// The setter stores the choice through OptionsManager as "1" or "0" and applies it at once to
    /// the live camera, if one exists.
    /// </summary>
    public  static bool  showCameraEffects
    {
        get
        {
            return _showCameraEffects;
        }
        set
        {
            _showCameraEffects = value;
            var sving = _showCameraEffects ? "1" : "0";
            OptionsManager.Write(OptionsManager.OptionType.CameraFX, sving);
            if (instance != null)
            {
                instance.ToggleCameraEffects();
            }
        }
    }

    // variable values, slightly different for editor vs build

    float zoomSpeed
    {
        get
        {
            if (Application.isEditor)
            {
                // Editor values are double the build values here and in the next two properties.
                return 20f;
            }
            return 10f;
        }
    }

    float wasdSpeed
    {
        get
        {
            if (Application.isEditor)
            {
                return 0.2f;
            }
            return 0.1f;
        }
    }

    float dragSpeed
    {
        get
        {
            if (Application.isEditor)
            {
                return 0.35f;
            }
            return 0.175f;
        }
    }

    float minDistance
    {
        get
        {
            if (zoom.Equals(ZoomState.game))
            {
                return gameZoom;
            }
            return videoZoom;
        }
    }

    float maxDistance
    {
        get
        {
            // The upper bound comes from the current scenario, so a scenario must be loaded before
            // Update runs.
            return Scenario.ScenarioManager.currentScenario.GetMaxZoom();
        }
    }

    public float zoomCoefficient
    {
        get
        {
            // Maps distance to 0 at minDistance and 1 at maxDistance; for example, with min 2.25
            // and a scenario maximum of 12.25, a distance of 7.25 gives 0.5.
            return (distance - minDistance) / (maxDistance - minDistance);
        }
    }



    /// <summary>
    /// Sets the flag without writing options or touching the image effects, so a loaded config
    /// value is not saved back.
    /// </summary>
    public static void SetFromConfig(bool val)
    {
        _showCameraEffects = val;
    }

    public Transform trackingTarget
    {
        get {
            return _trackingTarget;
        }

        set
        {
            // True only for a real object; assigning null or the backup point counts as not
            // tracking.
            currentlyTrackingTarget = value != null && value != backupTarget;
            if (value == null)
            {
                if (_trackingTarget != null)
                {
                    // Moves the fallback point to where the tracked object was, so the view does
                    // not jump when tracking ends.
                    backupTarget.position = _trackingTarget.position;
                }
                _trackingTarget = backupTarget;
            }
            else
            {
                _trackingTarget = value;
            }
        }
    }



    void Awake()
    {
        instance = this;
        // Without an object tagged "level bounds", levelBounds stays null and PassPositionCheck
        // accepts any pan position.
        GameObject ground = GameObject.FindGameObjectWithTag("level bounds");
        if (ground != null)
        {
            levelBounds = ground.GetComponent<BoxCollider>();
        }
        screenOverlay = GetComponent<ScreenOverlay>();
        vingette = GetComponent<VignetteAndChromaticAberration>();
        ToggleCameraEffects();
    }

    void Start()
    {
        backupTarget        = new GameObject().transform;   // shouldn't be tracking anything by default, so set tracking target to something innocuous

        // focus camera on whatever it is, initially
        _trackingTarget = backupTarget;
        RaycastHit hit;
        // Casts along the camera's view against the "Level" layer to find the floor point it
        // starts out looking at.
        if (Physics.Raycast(new Ray(transform.position, transform.forward), out hit, Mathf.Infinity, LayerMask.GetMask("Level")))
        {
            backupTarget.position   = hit.point;
        }
        else
        {
            Debug.LogWarning("could not find a floor for the camera to target");
            backupTarget.position   = transform.position + transform.forward;
        }

        // Update clamps this starting distance into the minDistance to maxDistance range on the
        // first frame.
        distance                    = Vector3.Distance(backupTarget.position, transform.position)/2.0f;     // initialize zoom distance to something between the camera and it's focus
        // A yaw of π makes the orbit offset point along -Z, so the camera sits on the -Z side of
        // the focus; the pitch keeps the scene's tilt.
        mouseAngleX = lastMouseAngleX = Mathf.PI;
        mouseAngleY = lastMouseAngleY = transform.eulerAngles.x * Mathf.Deg2Rad;
    }

    void Update()
    {
        if (!currentlyTrackingTarget && wasTracking)
        {
            wasTracking = false;
        }
        if (!wasTracking && currentlyTrackingTarget)
        {
            wasTracking = true;
        }

        // translation

        Vector3 diff = Vector3.zero;
        if (IsClickPan())
        {
            // Drag direction is normalized, so drag speed does not depend on how far the mouse
            // moved.
            diff += new Vector3(Input.GetAxis("Mouse X") * -1, 0, Input.GetAxis("Mouse Y") * -1).normalized;

            if (TutorialManager.instance != null && TutorialManager.instance.OnPan != null)
            {
                TutorialManager.instance.OnPan();
            }
        }

        if (!KeyManager.inputHasFocus)
        {
            Vector3 kbd = new Vector3(Input.GetAxisRaw("Horizontal"), 0, Input.GetAxisRaw("Vertical")).normalized;   // don't use smoothed input, cameras are weird, normalize because we don't need changing speeds for cardinal directions
            
            if (!kbd.Equals(Vector3.zero) && TutorialManager.instance != null && TutorialManager.instance.OnPan != null)
            {
                TutorialManager.instance.OnPan();
            }
            diff += kbd;
        }

        // Projects the camera's right and forward onto the XZ plane so panning stays level
        // whatever the pitch. The step is drag or key speed times (1 + zoomCoefficient), so at the
        // maximum zoom a build key pan moves 0.1 × 2 = 0.2 units per frame.
        Vector3 wasdMovement    = ((new Vector3(transform.right.x,   0, transform.right.z).normalized  * diff.x )
                                +
                                ( new Vector3(transform.forward.x, 0, transform.forward.z).normalized  * diff.z )).normalized * (IsClickPan() ? dragSpeed : wasdSpeed)
                                  * (1f + (distance - minDistance)/(maxDistance - minDistance));

        if (diff.magnitude > 0)
        {
            // Only the backup point moves, and only while the new point stays strictly inside the
            // XZ extent of the level bounds.
            if (PassPositionCheck(backupTarget.position + wasdMovement))
            {
                backupTarget.position += wasdMovement;
            }

            // Any pan input ends tracking, so the camera stays where the player steers it.
            if (currentlyTrackingTarget)
            {
                StopTracking();
            }
        }

        // rotation

        hasRotated = false;
        if (IsRotation())
        {
            hasRotated = true;
            // Adds the mouse movement since the last rotating frame as an angle, scaled by speed
            // in degrees per pixel, and then eases halfway from the previous angle. With
            // invertRotX false the horizontal delta is negated.
            mouseAngleX = Mathf.Lerp(lastMouseAngleX, mouseAngleX + (( lastRotatingMousePosition.x - Input.mousePosition.x) * speed * Mathf.Deg2Rad) *  (!invertRotX ? -1 : 1), 0.5f);
            mouseAngleY = Mathf.Lerp(lastMouseAngleY, mouseAngleY + (( lastRotatingMousePosition.y - Input.mousePosition.y) * speed * Mathf.Deg2Rad) *  (invertRotY  ? -1 : 1), 0.5f);

            if (mouseAngleY > yMaxLimit)
            {
                mouseAngleY = yMaxLimit;
            }

            if (mouseAngleY < yMinLimit)
            {
                mouseAngleY = yMinLimit;
            }

            // If both previous angles are still near zero, the LookAt below is skipped for this
            // frame.
            if (Mathf.Abs(lastMouseAngleX) + Mathf.Abs(lastMouseAngleY) <= Mathf.Epsilon)
            {
                hasRotated = false;
            }

            lastMouseAngleY                 = mouseAngleY;
            lastMouseAngleX                 = mouseAngleX;
            // Storing the current mouse position makes the next frame use only new movement.
            lastRotatingMousePosition   = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            if (TutorialManager.instance != null && TutorialManager.instance.OnRotation != null)
            {
                TutorialManager.instance.OnRotation();
            }
        }

        // zoom

        distance = GetZoom();

        // Clamping comes after GetZoom, so scrolling past either end has no lasting effect.
        if (distance <= minDistance)
        {
            distance = minDistance;
        }

        if (distance > maxDistance)
        {
            distance = maxDistance;
        }

        // lookie what i can do

        transform.position = Vector3.Lerp(transform.position, trackingTarget.position, 0.5f) + new Vector3(Mathf.Cos(mouseAngleY) * Mathf.Sin(mouseAngleX),
                                                                                  Mathf.Sin(mouseAngleY),
                                                                                  Mathf.Cos(mouseAngleY) * Mathf.Cos(mouseAngleX)) * distance;

        // The camera is re-aimed at the focus only on frames where it rotated; panning and zooming
        // keep the current orientation.
        if (hasRotated) {
            transform.LookAt(trackingTarget);   
        }
    }


    /// <summary>
    /// Returns the next orbit distance: the raw wheel value, or ±0.1 from a one-shot zoom key flag,
    /// moves the distance by scroll × zoomSpeed, eased halfway.
    /// </summary>
    private float GetZoom()
    {
        float      scroll;

        if (!allowZoom)
        {
            scroll = 0;
        }
        else
        {
            scroll = Input.GetAxisRaw("Mouse ScrollWheel");
            if (scroll == 0)
            {
                if (KeyManager.isZoomIn)
                {
                    scroll = 0.1f;
                    // The key flags are cleared once read, so each key request zooms only once.
                    KeyManager.isZoomIn = false;
                }
                else if (KeyManager.isZoomOut)
                {
                    scroll = -0.1f;
                    KeyManager.isZoomOut = false;
                }
                else
                {
                    scroll = 0;
                }
            }
        }

        if (scroll != 0 && TutorialManager.instance != null && TutorialManager.instance.OnZoom != null)
        {
            TutorialManager.instance.OnZoom();
        }

        // Positive scroll brings the camera closer. In a build, distance 10 with scroll 0.1 aims
        // for 9 and returns 9.5.
        return Mathf.Lerp(distance, distance - (scroll * zoomSpeed), 0.5f);
    }

    /// <summary>
    /// Inactive or null targets are ignored, so the current focus is kept.
    /// </summary>
    public void StartTracking(Transform target)
    {
        if (target != null && target.gameObject.activeSelf)
        {
            trackingTarget  = target;
        }
    }

    public void StopTracking()
    {
        trackingTarget = null;
    }

    public bool IsTrackingTarget(Transform target)
    {
        return currentlyTrackingTarget && trackingTarget == target;
    }

    private bool PassPositionCheck(Vector3 newPosition)
    {
        if (levelBounds == null)
        {
            return true;
        }

        return (newPosition.x > levelBounds.bounds.min.x && newPosition.x < levelBounds.bounds.max.x
            &&  newPosition.z > levelBounds.bounds.min.z && newPosition.z < levelBounds.bounds.max.z);
    }


    // movement due to input

    public bool IsRotation()
    {
        // Rotation is triggered by the middle button, or by the left button while either Alt key
        // is held.
        bool leftAndAlt         = Input.GetMouseButton(0) && (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt));
        bool middle             = Input.GetMouseButton(2);
        bool currentlyRotating  = leftAndAlt || middle;

        // On the first rotating frame, the start position is recorded so that the first delta is
        // zero and the view does not snap.
        if (currentlyRotating && !rotating)
        {
            lastRotatingMousePosition   = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            rotating = true;
        }
        else if (rotating && !currentlyRotating)
        {
            rotating = false;
        }

        return rotating;
    }

    public bool IsClickPan()
    {
        bool    left        = Input.GetMouseButton(0);
        bool    right       = Input.GetMouseButton(1);
        bool    middle      = Input.GetMouseButton(2);

        // Panning by drag needs the left and right buttons held together without the middle
        // button.
        return !middle && left && right;
    }

    public bool IsWASD()
    {
        Vector3 diff = new Vector3(Input.GetAxisRaw("Horizontal"), 0, Input.GetAxisRaw("Vertical")).normalized;
        return !diff.Equals(Vector3.zero);
    }

    public bool IsPan()
    {
        return IsWASD() || IsClickPan();
    }


    // visual effects

    public void ToggleCameraEffects()
    {
        vingette.enabled = showCameraEffects;
        screenOverlay.enabled = showCameraEffects;
    }

}
