/*
 * On-screen joystick of three kinds, each held in its own static slot. Pointer down moves the
 * stick to the touch, shows it and runs a drag. A drag sets a unit direction and keeps the stick
 * within padRadius of defaultPosition, and weapon and ability sticks pass that direction to the
 * local PlayerController. Release recentres and zeroes the direction. While
 * controlledByOtherScript is true the pointer handlers skip their callbacks, and another script
 * calls the Callback methods itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class VirtualStick : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public enum StickTypes
    {
        PlayerControl,
        WeaponAim,
        AbilityOrPickupAim
    }

    /// <summary>
    /// Chooses which static slot Awake fills and where DragCallback sends the direction.
    /// </summary>
    public StickTypes stickType;

    [SerializeField]
    private UnityEngine.UI.Image stickImage;

    [SerializeField]
    private Transform edgeIndicator;

    /// <summary>
    /// A zero vector keeps the scene value; the same holds for sizeOverride and padSizeOverride.
    /// </summary>
    [SerializeField]
    private Vector2 positionOverride;

    [SerializeField]
    private Vector2 sizeOverride;

    /// <summary>
    /// Largest distance, in world units, the stick can move from defaultPosition.
    /// </summary>
    [SerializeField]
    private float padRadius = 2f;

    [SerializeField]
    private Vector2 padSizeOverride;

    [SerializeField]
    private UnityEngine.UI.Image stickPad;

    /// <summary>
    /// Unit vector from defaultPosition toward the pointer, or zero after release.
    /// </summary>
    public Vector2 direction { get; private set; }

    /// <summary>
    /// direction on the XZ plane: screen y becomes world z.
    /// </summary>
    public Vector3 direction3D { get; set; }

    // default position where the joystick will be centered
    internal Vector3 defaultPosition;

    internal bool controlledByOtherScript = false;

    // singleton instance
    public static VirtualStick controlInstance = null;
    public static VirtualStick weaponAimInstance = null;
    public static VirtualStick abilityOrPickupAimInstance = null;

    // make sure any pointer down event that started anywhere outside this object does not move the joystick to center
    internal bool readyToBeClicked = false;
    bool draging = false;

    /// <summary>
    /// Angle in degrees of the last non-zero direction; release does not reset it.
    /// </summary>
    public float TutorialAngle = 0f;
    /// <summary>
    /// Static hook run on every accepted OnDrag, for any stick.
    /// </summary>
    public static Action OnDragCallback;

    public bool Draging
    {
        get
        {
            return draging;
        }
        set
        {
            draging = value;
        }
    }

    public bool IsVisible()
    {
        return stickImage.enabled;
    }

    void Awake()
    {
        switch (stickType)
        {
            case StickTypes.PlayerControl:
                // A second stick of the same type throws in Awake.
                if (controlInstance != null)
                {
                    throw new UnityException("VirtualStick's controlInstance is not null, Singleton already created");
                }
                controlInstance = this;
                break;
            case StickTypes.WeaponAim:
                if (weaponAimInstance != null)
                {
                    throw new UnityException("VirtualStick's aimInstance is not null, Singleton already created");
                }
                weaponAimInstance = this;
                break;
            case StickTypes.AbilityOrPickupAim:
                if (abilityOrPickupAimInstance != null)
                {
                    throw new UnityException("VirtualStick's abilityOrPickupAimInstance is not null, Singleton already created");
                }
                abilityOrPickupAimInstance = this;
                break;
            default:
                throw new UnityException("Unhandled VritualStick type " + stickType);
        }
    }

    void Start()
    {
        if (positionOverride != Vector2.zero)
        {
            (transform as RectTransform).anchoredPosition = positionOverride;
        }

        if (sizeOverride != Vector2.zero)
        {
            (transform as RectTransform).sizeDelta = sizeOverride;
        }

        if (padSizeOverride != Vector2.zero)
        {
            (stickPad.transform as RectTransform).sizeDelta = padSizeOverride;
        }

        // Zeroes local z before taking defaultPosition, so the centre lies in the canvas plane.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        defaultPosition = transform.position;
        if (stickPad != null)
            stickPad.transform.position = defaultPosition;
        if (edgeIndicator != null)
            edgeIndicator.transform.position = defaultPosition;
    }

    /// <summary>
    /// Repeats Start's setup, so the overrides and centre are reapplied each time the stick is
    /// enabled.
    /// </summary>
    void OnEnable()
    {
        if (positionOverride != Vector2.zero)
        {
            (transform as RectTransform).anchoredPosition = positionOverride;
        }

        if (sizeOverride != Vector2.zero)
        {
            (transform as RectTransform).sizeDelta = sizeOverride;
        }

        if (padSizeOverride != Vector2.zero)
        {
            (stickPad.transform as RectTransform).sizeDelta = padSizeOverride;
        }

        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        defaultPosition = transform.position;
        if (stickPad != null)
            stickPad.transform.position = defaultPosition;
        if (edgeIndicator != null)
            edgeIndicator.transform.position = defaultPosition;
    }

    void Update()
    {
        // Becomes true once the primary button or touch is up, so a press that began earlier is
        // ignored; nothing here sets it back to false.
        if (!Input.GetMouseButton(0))
        {
            readyToBeClicked = true;
        }
    }

    public void SetVisible(bool a_visible)
    {
        stickImage.enabled = a_visible;
        if (stickPad != null)
        {
            stickPad.gameObject.SetActive(a_visible);
        }
        if (stickType != StickTypes.PlayerControl)
        {
            if (CancelStickAimButton.instance)
            {
                CancelStickAimButton.instance.gameObject.SetActive(a_visible);
            }
        }
    }

    public void OnDrag(PointerEventData data)
    {
        if (!readyToBeClicked)
            return;

        if (!controlledByOtherScript)
        {
            DragCallback(data);
        }
        if (OnDragCallback != null)
        {
            OnDragCallback();
        }
    }

    public void DragCallback(PointerEventData data)
    {
        if (HUDManager.instance.paused)
        {
            return;
        }
        if (!readyToBeClicked)
            return;
        draging = true;
        // Screen position goes through the UI camera's viewport into canvas local coordinates.
        transform.localPosition = (Vector3)ViewportToCanvas(CanvasAccessor.uiCamera.ScreenToViewportPoint(data.position));
        float dist = (transform.position - defaultPosition).magnitude;
        // Direction is the unit offset from the centre, taken before the clamp below.
        SetDirection((Vector2)(transform.position - defaultPosition) / dist);
        // Clamp, e.g. padRadius 2 with the pointer 5 units right puts the stick 2 units right and
        // direction (1,0).
        if (dist > padRadius)
        {
            transform.position = defaultPosition + new Vector3(direction.x * padRadius, direction.y * padRadius, 0);
        }

        // Determine what to do with the move data
        if (this.stickType == StickTypes.WeaponAim)
        {
            // PlayerControl sticks only store direction here.
            PlayerController.localInstance.attackChargeDirection = direction3D;
        }
        else if (this.stickType == StickTypes.AbilityOrPickupAim)
        {
            PlayerController.localInstance.abilityOrPickupChargeDirection = direction3D;
        }
    }

    public void SetDirection(Vector2 a_direction)
    {
        direction = a_direction;
        direction3D = new Vector3(direction.x, 0, direction.y);
        if (edgeIndicator != null)
        {
            if (a_direction == Vector2.zero)
            {
                edgeIndicator.gameObject.SetActive(false);
            }
            else
            {
                edgeIndicator.gameObject.SetActive(true);
                // Points the indicator along direction, e.g. (0,1) gives 90 degrees.
                edgeIndicator.rotation = Quaternion.Euler(0, 0, Mathf.Rad2Deg * Mathf.Atan2(direction.y, direction.x));
                TutorialAngle = Mathf.Rad2Deg * Mathf.Atan2(direction.y, direction.x);
            }
        }
    }

    public static Vector2 ViewportToCanvas(Vector3 viewport)
    {
        RectTransform transform = CanvasAccessor.transform;
        // Maps viewport 0..1 to -size/2..size/2, e.g. x 0.75 on a 1000-wide canvas gives 250.
        return new Vector2(viewport.x * transform.sizeDelta.x - transform.sizeDelta.x * 0.5f, viewport.y * transform.sizeDelta.y - transform.sizeDelta.y * 0.5f);
    }

    public void OnPointerDown(PointerEventData data)
    {
        if (!controlledByOtherScript)
        {
            PointerDownCallback(data);
        }
    }

    public void PointerDownCallback(PointerEventData data)
    {
        if (HUDManager.instance.paused)
        {
            return;
        }
        if (!readyToBeClicked)
            return;
        // Moves the stick to the touch point first, then applies the direction through OnDrag.
        transform.localPosition = (Vector3)ViewportToCanvas(CanvasAccessor.uiCamera.ScreenToViewportPoint(data.position));
        SetVisible(true);
        // Goes through OnDrag, so when controlledByOtherScript is set only OnDragCallback runs
        // here.
        OnDrag(data);
    }

    public void OnPointerUp(PointerEventData data)
    {
        if (!controlledByOtherScript)
        {
            PointerUpCallback(data);
        }
    }

    public void PointerUpCallback(PointerEventData data)
    {
        FingerReleased();
    }

    /// <summary>
    /// Ends the drag, recentres on defaultPosition and zeroes direction, which hides the edge
    /// indicator.
    /// </summary>
    public void FingerReleased()
    {
        draging = false;
        transform.position = defaultPosition;
        SetDirection(Vector2.zero);
    }

    /// <summary>
    /// Moves only the centre, indicator and pad; the stick moves on its next drag or release.
    /// </summary>
    public void RecenterOnNewPosition(Vector3 a_pos)
    {
        defaultPosition = a_pos;
        edgeIndicator.transform.position = a_pos;
        stickPad.transform.position = a_pos;
    }

    /// <summary>
    /// Null data is passed; PointerUpCallback does not read it. Going through OnPointerUp skips
    /// sticks that another script controls.
    /// </summary>
    public static void ResetAllAttackSticks()
    {
        weaponAimInstance.OnPointerUp(null);
        abilityOrPickupAimInstance.OnPointerUp(null);
        if (VirtualStickRelay.buttonTouchedDown)
        {
            VirtualStickRelay.buttonTouchedDown.OnPointerUp(null);
        }
    }

    void OnDisable()
    {

    }
}
