/*
 * Draws a health bar with three stacked images. The main bar shows current health. The decrease
 * bar holds the lost amount and fades out. The increase bar marks the target of a gain.
 * StartHealthGain and StartHealthLoss set up a change, and Update then moves it forward each
 * frame. A target of 0 means no change is running. Subclasses can override the team colouring, the
 * reset, and the hook that runs when a gain finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    [Header("Health")]
    [SerializeField] protected Image healthBarMain;
    [SerializeField] Image healthBarDecrease;
    [SerializeField] Image healthBarIncrease;
    public float fadeDurationHealth = 1;
    float lerpCurrentAmountHealth;
    float lerpTargetAmountHealth;
    float lerpMaxAmountHealth;
    internal float lerpSpeedHealth;
    Color healthBarDecreaseColor;
    float healthBarDecreaseFullAlpha;
    protected float healthGainStartPercent = -1;

    public float currentHealth { get { return lerpCurrentAmountHealth; } }
    public float currentTargetHealth { get { return lerpTargetAmountHealth; } }

    /// <summary>
    /// A target of 0 is the idle marker, so it counts as not rising even when current health is
    /// above 0.
    /// </summary>
    public bool IsLerpingUp()
    { return (lerpTargetAmountHealth == 0 ? false : lerpCurrentAmountHealth < lerpTargetAmountHealth); }

    protected virtual void Awake()
    {
        healthBarDecreaseColor = healthBarDecrease.color;
        healthBarDecreaseFullAlpha = healthBarDecreaseColor.a;
    }

    public virtual void Init(Controller a_player, bool? a_allied, int a_maxAmount)
    {
        // The base version only sets the colour: null means the own player's colour, otherwise the
        // ally or enemy colour.
        SetTeam(a_allied);
    }

    public virtual void SetTeam(bool? a_allied)
    {
        if (a_allied == null)
        {
            healthBarMain.color = Global.settings.myHealthBarColour;
        }
        else
        {
            healthBarMain.color = a_allied.Value ? Global.settings.allyHealthBarColour : Global.settings.enemyHealthBarColour;
        }
    }

    public virtual void ResetBar(float a_health, int a_level, float a_xp, float a_maxXP)
    {
        healthGainStartPercent = -1;

        // The health is passed as both amount and max, so every fill becomes 1.
        SetHealthFraction(a_health, a_health);
    }

    public void StartHealthGain(float a_oldAmount, float a_newAmount, float a_max, float a_gainSpeed)
    {
        if (a_newAmount < a_oldAmount)
        {
            throw new UnityException("Can't start health gain, new health (" + a_newAmount + ") is lower than current health (" + a_oldAmount + ")");
        }

        //Start lerp
        lerpCurrentAmountHealth = a_oldAmount;
        lerpTargetAmountHealth = a_newAmount;
        lerpMaxAmountHealth = a_max;
        // The gain speed only ever rises. A slower call keeps the faster speed already set,
        // including one set by StartHealthLoss.
        if (a_gainSpeed > lerpSpeedHealth)
            lerpSpeedHealth = a_gainSpeed;

        healthBarDecrease.fillAmount = 0;
        // Example: old 50, new 80, max 100 sets the increase bar to 0.8 and the start percent to
        // 0.5. The main bar then climbs in Update.
        healthBarIncrease.fillAmount = (float)lerpTargetAmountHealth / (float)lerpMaxAmountHealth;
        healthGainStartPercent = (float)a_oldAmount / (float)a_max;
    }

    public void StartHealthLoss(float a_oldAmount, float a_newAmount, float a_max)
    {
        if (a_newAmount > a_oldAmount)
        {
            throw new UnityException("Can't start health loss, new health (" + a_newAmount + ") is higher than current health (" + a_oldAmount + ")");
        }

        //Start lerp
        healthBarDecreaseColor.a = healthBarDecreaseFullAlpha;
        // On a loss the main bar drops at once to the new value. Only the decrease bar, filled to
        // the old fraction, shows what was lost.
        lerpCurrentAmountHealth = lerpTargetAmountHealth = a_newAmount;
        lerpMaxAmountHealth = a_max;
        // fade goes for lerpSpeed seconds, so to fade over 1 second, we need to speed up the change 
        lerpSpeedHealth = 1.0f / fadeDurationHealth;

        healthBarIncrease.fillAmount = 0;
        healthBarDecrease.fillAmount = (float)a_oldAmount / (float)lerpMaxAmountHealth;
        healthBarMain.fillAmount = (float)lerpTargetAmountHealth / (float)lerpMaxAmountHealth;
    }

    protected virtual void Update()
    {
        // Even when health is falling, the target stays above 0 until the fade ends, so
        // UpdateHealthBarFade runs in that case.
        if (lerpTargetAmountHealth != 0)//Means we are lerping
        {
            if (IsLerpingUp())
            {
                //Main bars fill up to lerpTargetAmountHealth
                UpdateLerp(ref lerpCurrentAmountHealth, ref lerpTargetAmountHealth, lerpSpeedHealth);
                healthBarMain.fillAmount = (float)lerpCurrentAmountHealth / (float)lerpMaxAmountHealth;
            }
            else
            {
                UpdateHealthBarFade();
            }
        }

        // Once a gain has ended, FinishLerpingHealth sets the start percent to 0, so this check
        // fires once per gain. ResetBar sets it to -1, so no finish fires after a reset.
        if (healthGainStartPercent > 0 && !IsLerpingUp())
        {
            FinishLerpingHealth();
        }
    }

    protected virtual void FinishLerpingHealth()
    {
        healthGainStartPercent = 0;
    }

    protected void UpdateLerp(ref float a_from, ref float a_to, float a_speed)
    {
        if (a_from < a_to)
        {
            a_from += a_speed * Time.deltaTime;
            // On overshoot the value snaps to the target and the target goes to 0, which ends the
            // change in Update.
            if (a_from > a_to)
            {
                a_from = a_to;
                a_to = 0;
            }
        }
        else
        {
            a_from -= a_speed * Time.deltaTime;
            if (a_from < a_to)
            {
                a_from = a_to;
                a_to = 0;
            }
        }
    }

    void UpdateHealthBarFade()
    {
        //Fade decrease bar
        healthBarDecreaseColor.a -= lerpSpeedHealth * Time.deltaTime;
        // When the overlay is fully faded, the loss ends and the target goes back to the idle 0.
        if (healthBarDecreaseColor.a <= 0)
        {
            lerpCurrentAmountHealth = lerpTargetAmountHealth;
            lerpTargetAmountHealth = 0;
        }
        healthBarDecrease.color = healthBarDecreaseColor;
    }

    public void SetHealthFraction(float a_amount, float a_max)
    {
        lerpCurrentAmountHealth = a_amount;
        lerpMaxAmountHealth = a_max;
        // All three fills are set to the same fraction; for example, 30 of 120 gives 0.25. The
        // running target is not cleared here.
        healthBarDecrease.fillAmount = healthBarIncrease.fillAmount = healthBarMain.fillAmount = (float)lerpCurrentAmountHealth / (float)lerpMaxAmountHealth;
    }

    public void CancelHealthLerp()
    {
        // Setting the target to 0 stops both a rising change and a fade, and leaves the fills
        // where they are.
        lerpTargetAmountHealth = 0;
    }
}
