/*
 * Drives the on-screen pickup button for the local player, and for bomb pickups it also shows a
 * throw-range indicator while the button is held. Awake registers the single instance and loads
 * the indicator prefab and throw distance, then RefreshButtonDisplay and RefreshCharges mirror the
 * player's current pickup and charges into the icon, label and counter. A press creates the
 * indicator under the controlled player, drags reposition it, and the release destroys it, then
 * uses the pickup unless the release lands on the cancel button. Each use locks the button for a
 * configured cooldown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using dalratra;
using static StaticStrings;

// This is the pickups button.
public class PickupButton : VirtualStickRelay
{
    /// <summary>
    /// Set in Awake; a second PickupButton throws there instead of replacing this one.
    /// </summary>
    public static PickupButton instance;

    [SerializeField]
    private Button button;
    [SerializeField]
    private Image iconImage;
    [SerializeField]
    private Text labelText;

    [SerializeField]
    private GameObject chargesHierarchy;
    [SerializeField]
    private Text chargesText;

    private WaitForSeconds disableWait = null;
    private GameObject bombRangePrefab;

	/// <summary>
	/// Overwritten in Awake by the "BombDistance" variable, so 7.5 applies only before Awake runs.
	/// </summary>
	private float bombthrowDistance = 7.5f;
	private BombRange bombRange;

	/// <summary>
	/// True only between a bomb press and the next release; ReSetBombRangePosition does nothing
	/// while it is false.
	/// </summary>
	private bool isAim;

	public bool IsAim{
		get{ return isAim; }
	}

    void Awake()
    {
        if (instance != null)
        {
            throw new UnityException("Singleton instance already exists");
        }

        instance = this;
		bombthrowDistance = DefaultVariables.Instance.GetFloat("BombDistance");
        bombRangePrefab = Resources.Load("BombRange") as GameObject;

		isAim = false;

        RefreshButtonDisplay();
    }

    /// <summary>
    /// With no local player, no pickup, or a pickup of type None, the icon and label are hidden and
    /// the button is not interactable.
    /// </summary>
    public void RefreshButtonDisplay()
    {
        Pickup pickup = null;
        if (PlayerController.localInstance != null && PlayerController.localInstance.currentPickup != null)
        {
            pickup = PlayerController.localInstance.currentPickup;
        }

        if (pickup == null || pickup.pickupType == Pickup.Types.None)
        {
            iconImage.gameObject.SetActive(false);
            labelText.gameObject.SetActive(false);
            button.interactable = false;
        }
        else
        {
            iconImage.gameObject.SetActive(true);
            iconImage.sprite = pickup.sprite;
            labelText.gameObject.SetActive(true);
            labelText.text = pickup.pickupName;
            button.interactable = true;
        }

        RefreshCharges();
    }

    public void RefreshCharges()
    {
        // Hides the counter while there is no local player, so the pickup lookup below never runs
        // without one.
        if (!PlayerController.localInstance)
        {
            chargesHierarchy.SetActive(false);
            return;
        }

        int displayCharges = PlayerController.localInstance.pickupCharges;

        // The counter appears only for pickup types whose stats allow more than one charge, so a
        // single-charge pickup never shows "1".
        if (displayCharges > 0 && PickupStats.Instance.allPickupStats[PlayerController.localInstance.currentPickup.pickupType].charges > 1)
        {
            chargesText.text = displayCharges.ToString();
            chargesHierarchy.SetActive(true);
        }
        else
        {
            chargesHierarchy.SetActive(false);
        }
    }
    
    System.Collections.IEnumerator DisableButtonForShortTime()
    {
        button.interactable = false;
        // The wait object is built once from the configured minimum time and reused on every later
        // use.
        if (disableWait == null)
        {
            disableWait = new WaitForSeconds(DefaultVariables.Instance.GetFloat(VariablesKeys.minTimeBetweenUsingPickups));
        }
        yield return disableWait;
        // After the wait the button comes back only if the player still holds a real pickup,
        // because using the last charge may have removed it.
        button.interactable = PlayerController.localInstance.currentPickup != null && PlayerController.localInstance.currentPickup.pickupType != Pickup.Types.None;
    }

    /// <summary>
    /// Hold-to-aim is on only while the current pickup is a bomb.
    /// </summary>
    protected override bool HoldToAimEnabled()
    {
		return PlayerController.localInstance.currentPickup != null && 
		       PlayerController.localInstance.currentPickup.pickupType == Pickup.Types.Bomb;
    }

	public override void OnPointerUp(PointerEventData eventData)
    {
		// The aim flag and indicator are cleared before the pause and interactable checks, so the
		// indicator disappears even when the release is otherwise ignored.
		isAim = false;

		if (bombRange != null) {
			GameObject.Destroy (bombRange.gameObject);
		}

		if (HUDManager.instance.paused)
            return;
        
		if(!button.interactable)
            return;

		bool releasedOnCancelButton = false;
		if (eventData != null) {
			// The cancel test must run before base.OnPointerUp, but the base release still runs
			// after it, so a cancelled aim ends the relay's touch without using the pickup.
			releasedOnCancelButton = CancelStickAimButton.instance.IsReleaseOnCancelButton(eventData.position);
		}

		base.OnPointerUp(eventData);

		if (releasedOnCancelButton) {
			return;
		}

		// Only a release of the same button the base class recorded as touched down uses the
		// pickup and starts the cooldown.
		if (buttonTouchedDown == this) { //trigger an attack!
			PlayerController.localInstance.UsePickup();
			StartCoroutine(DisableButtonForShortTime());
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
		if (HUDManager.instance.paused || PlayerController.localInstance.currentPickup == null)
            return;

		if (!this.button.enabled)
			return;

		if (!HUDManager.instance.buttonsEnabled && !GameModeManager.instance.inInfiniti)
            return;

		if (PlayerController.localInstance.controlledPlayer == null)
			return;
		
        base.OnPointerDown(eventData);

        if (PlayerController.localInstance.currentPickup.pickupType == Pickup.Types.Bomb)
        {
			isAim = true;
			// The indicator is parented with worldPositionStays false, so its local scale and
			// position are set straight after, relative to the player.
			bombRange = GameObject.Instantiate(bombRangePrefab).GetComponent<BombRange>();
			bombRange.transform.SetParent(PlayerController.localInstance.controlledPlayer.transform, false);
			ReSetRangeScale();
			ReSetBombRangePosition();
		}

    }


	/// <summary>
	/// Uses the same guards as OnPointerDown, so drags during pause or with buttons disabled move
	/// nothing.
	/// </summary>
	public override void OnDrag(PointerEventData eventData)
	{
		if (HUDManager.instance.paused)
			return;

		if (!this.button.enabled)
			return;

		if (!HUDManager.instance.buttonsEnabled && !GameModeManager.instance.inInfiniti)
			return;

		if (PlayerController.localInstance.controlledPlayer == null)
			return;
		
		base.OnDrag(eventData);

		ReSetBombRangePosition();
	}

	public void ReSetRangeScale()
	{
		//invert player's localscale
		bombRange.transform.localScale = new Vector3(1/PlayerController.localInstance.controlledPlayer.transform.localScale.x, 1/PlayerController.localInstance.controlledPlayer.transform.localScale.y, 1/PlayerController.localInstance.controlledPlayer.transform.localScale.z);
	}

	public void ReSetBombRangePosition()
	{
		if (!isAim) {
			return;
		}

		//scale based on the player's "z" size
		bombRange.transform.localPosition = (PlayerController.localInstance.transform.forward / PlayerController.localInstance.controlledPlayer.transform.localScale.z) * bombthrowDistance;
	}
}
