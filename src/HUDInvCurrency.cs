/*
 * Keeps a Text label in step with one SaveGameInventory balance, with the currency chosen by the
 * subclass. Awake builds the number format and subscribes to change events. OnEnable repaints the
 * label from the stored count. Each matching change either rewrites the label at once or starts a
 * coroutine that counts the shown number toward the new amount, taking its starting value from the
 * label text itself.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public abstract class HUDInvCurrency : UILabelBase
{
    [SerializeField]
    protected string labelFormat = "00000";

    [SerializeField]
    private float tickDuration = 1.0f;
    
    [SerializeField]
    private bool tickTextUp;

    [SerializeField]
    private string onTickAnimationName;
    
    [SerializeField]
    private Animator onTickAnimator;

    [SerializeField]
    private bool playAnimationOnlyOnce;

    private string strFormat;

    private Coroutine tickTextCoroutine;

    protected abstract CurrencyTypes currencyType { get; }

    protected override void Awake()
    {
        base.Awake();

        // With the default labelFormat this builds {0:00000}, so 42 shows as 00042.
        StringBuilder formatBuilder = new StringBuilder("{0:");
        formatBuilder.Append(labelFormat);
        formatBuilder.Append("}");

        strFormat = formatBuilder.ToString();

        SaveGameInventory.Instance.CurrencyChangedDelegate -= InventoryChangeCallback;
        SaveGameInventory.Instance.CurrencyChangedDelegate += InventoryChangeCallback;
    }

    void OnEnable()
    {
        // The subscription stays live while the object is disabled, but ticking is skipped then,
        // so the label is refreshed on every enable.
        labelText.text = string.Format(strFormat, SaveGameInventory.Instance.GetCurrencyCount(currencyType));
    }

    void OnDestroy()
    {
        SaveGameInventory.Instance.CurrencyChangedDelegate -= InventoryChangeCallback;
    }

    protected virtual void InventoryChangeCallback(CurrencyTypes type, int newAmount)
    {
        if (type == currencyType)
        {
            if (tickTextUp)
            {
                if (tickTextCoroutine != null)
                {
                    StopCoroutine(tickTextCoroutine);
                }

                // StartCoroutine cannot run on an inactive object, so an inactive label keeps its
                // old text until OnEnable.
                if (gameObject.activeSelf && gameObject.activeInHierarchy)
                {
                    tickTextCoroutine = StartCoroutine(DelayedUpdateText(newAmount));
                }
            }
            else
            {
                labelText.text = string.Format(strFormat, newAmount);
            }
        }
    }

    private IEnumerator DelayedUpdateText(int a_newAmount)
    {
        // The label must hold text that int.Parse accepts, such as 00042; a format that adds
        // separators or symbols makes this throw.
        int startAmount = int.Parse(labelText.text);

        if (a_newAmount == startAmount)
            yield break;

        if (playAnimationOnlyOnce && onTickAnimator)
        {
            onTickAnimator.Play(onTickAnimationName);
        }

        for (float i = 0.0f; i < tickDuration; i += Time.deltaTime)
        {
            // Lerping toward a_newAmount + 1 lets truncation reach the target before the time runs
            // out: from 10 to 15 over 1 second, the halfway point gives (int)13.0 = 13. Ticked
            // text uses plain ToString, so padding such as 00042 is not applied.
            int value = (int)Mathf.Lerp(startAmount, a_newAmount + 1, i / tickDuration);

            if (a_newAmount > startAmount && value > a_newAmount)
            {
                value = a_newAmount;
            }
            else if (a_newAmount < startAmount && value < a_newAmount)
            {
                value = a_newAmount;
            }

            string number = value.ToString();
            if (number != labelText.text)
            {
                labelText.text = number;

                if (!playAnimationOnlyOnce && onTickAnimator)
                {
                    onTickAnimator.Play(onTickAnimationName);
                }
            }

            yield return null;
        }

        labelText.text = a_newAmount.ToString();

        tickTextCoroutine = null;
    }
}
