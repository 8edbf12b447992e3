/*
 * Runs the block button. Releasing the pointer starts the local player's block, then a cooldown at
 * a fixed rate. During the cooldown the icon is dimmed and a fill image shows the progress. Update
 * moves the cooldown forward each frame and works out canUse again from it. When use becomes
 * possible again, SetEnabled restores the icon colour and replays a ready effect. Outside code
 * calls SetState to follow the player's block state and show or hide the blocking visuals.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class BlockButton : MonoBehaviour, IPointerUpHandler
{
    [SerializeField] GameObject blockingHierarchy;
    Player.BlockState state;
    bool m_enable = true;
    public static BlockButton instance;
    [SerializeField] Image iconImage;
    [SerializeField] Image fillImage;
    [SerializeField] GameObject onFilledPFX;
    Color enabledImageColor;
    Color disabledImageColor;
    bool isCoolingDown;
    float CoolDownProgress;
    bool canUse;


    void Awake()
    {
        instance = this;
        state = Player.BlockState.NotBlocking;

        enabledImageColor = disabledImageColor = iconImage.color;
        // Only the disabled copy gets half alpha. For an icon with alpha 1, that copy ends up at
        // 0.5.
        disabledImageColor.a *= 0.5f;
        SetEnabled(true, false);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        // The release is ignored while HUD buttons are off, while the stored state is anything but
        // NotBlocking, or while the cooldown still runs.
        if (!HUDManager.instance.buttonsEnabled)
        {
            return;
        }
        if (state != Player.BlockState.NotBlocking) return;
        if (!canUse) return;
        PlayerController.localInstance.StartBlocking();
        StartCharging();
    }

    public void SetState(Player.BlockState a_state)
    {
        state = a_state;
        if (blockingHierarchy)
        {
            // States other than Blocking and NotBlocking leave the blocking visuals as they are.
            switch (a_state)
            {
                case Player.BlockState.Blocking:
                    blockingHierarchy.SetActive(true);
                    break;
                case Player.BlockState.NotBlocking:
                    blockingHierarchy.SetActive(false);
                    break;
                default:
                    break;
            }
        }
    }

    void Update()
    {
        UpdateCooldown();
    }

    void UpdateCooldown()
    {
        if (isCoolingDown)
        {
            // Progress rises by 0.1 per second, so a full cooldown from 0 takes about 10 seconds.
            // At 60 fps each frame adds roughly 0.0017.
            CoolDownProgress += (0.1f * Time.deltaTime);
            if (CoolDownProgress > 1)
            {
                isCoolingDown = false;
            }
            UpdateFillAmount(CoolDownProgress);
        }

        bool wasCoolDown = canUse;
        // canUse is worked out again every frame. The change check calls SetEnabled only on a
        // transition, so the ready effect plays once when the cooldown ends.
        canUse = isCoolingDown == false;
        if (canUse != wasCoolDown)
            SetEnabled(canUse, true);
    }

    public void StartCooldown()
    {
        SetEnabled(false);
        fillImage.fillAmount = 0;
    }

    public void SetEnabled(bool a_enable, bool a_playPFX = false)
    {
        bool wasCoolDown = m_enable;

        m_enable = a_enable;
        iconImage.color = a_enable ? enabledImageColor : disabledImageColor;

        // The effect plays only when the button goes from disabled to enabled. Awake already
        // leaves m_enable true, so the first Update's transition shows no effect. Turning the
        // object off and then on again restarts the effect.
        if (a_enable && a_playPFX && wasCoolDown == false)
        {
            onFilledPFX.SetActive(false);
            onFilledPFX.SetActive(true);
        }
    }


    public void UpdateFillAmount(float a_cooldownProgress)
    {
        fillImage.fillAmount = a_cooldownProgress;
    }

    public void StartCharging()
    {
        CoolDownProgress = 0;
        isCoolingDown = true;
        StartCooldown();
    }

}
