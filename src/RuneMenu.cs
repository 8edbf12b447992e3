/*
 * Shows the equipped rune slots and the combined stat bonuses of all equipped runes. Each time it
 * is enabled, UpdateRuneImages locks slots above the player's level and spawns art for filled
 * unlocked slots. It then prints each stat multiplier as a coloured signed percentage and plays
 * the equip animation once for a slot flagged as newly equipped. The runeButtons, lockedImages,
 * lockedLevelNumbers and runeAnimators arrays are indexed by slot alongside runeParents.
 */
using dalratra;
using UnityEngine;
using UnityEngine.UI;

public class RuneMenu : MonoBehaviour
{
    [SerializeField]
    Button[] runeButtons;
    [SerializeField]
    GameObject[] lockedImages;
    [SerializeField]
    Text[] lockedLevelNumbers;
    [SerializeField]
    Transform[] runeParents;
    [SerializeField]
    Animator[] runeAnimators;
    [SerializeField]
    Sprite emptyRuneSprite;
    [SerializeField]
    Color positiveEffectColour;
    [SerializeField]
    Color neutralEffectColour;
    [SerializeField]
    Color negativeEffectColour;

    [SerializeField]
    Text healthPercentText;
    [SerializeField]
    Text damagePercentText;
    [SerializeField]
    Text moveSpeedPercentText;
    [SerializeField]
    Text attackSpeedPercentText;
    [SerializeField]
    Text magnetStrengthPercentText;

    [SerializeField]
    string equipAnimName;

    public static RuneMenu instance;
    /// <summary>
    /// Slot whose equip animation plays on the next UpdateRuneImages call; -1 means none.
    /// </summary>
    internal int newlyEquippedRuneIndex = -1;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        UpdateRuneImages();
    }

    public void UpdateRuneImages()
    {
        int playerLvl = PlayerProfile.GetStatInt(PlayerProfileStats.Level, 0);
        for (int i = 0; i < runeParents.Length; i++)
        {
            // Art is cleared for every slot, locked or not, before being rebuilt.
            Helpers.RemoveAllChildren(runeParents[i]);

            // The unlock level is read per slot from the key "RuneSlotUnlockLevel" plus the slot
            // number, for example "RuneSlotUnlockLevel2".
            int runeUnlockLvl = Singleton<DefaultVariables>.Instance.GetInt("RuneSlotUnlockLevel" + (i).ToString());
            if (playerLvl >= runeUnlockLvl)
            {
                lockedImages[i].SetActive(false);
                runeButtons[i].interactable = true;

                // An empty string marks an unlocked slot with nothing equipped. Otherwise the
                // value is an owned rune's instance ID.
                if (RuneManager.equippedRunes[i] != "")
                {
                    var obj = Instantiate(Global.settings.runePrefab, runeParents[i]);
                    obj.transform.position -= Vector3.forward;
                    var script = obj.GetComponent<RuneArt>();
                    var rune = RuneManager.ownedRunesByInstanceId[RuneManager.equippedRunes[i]];
                    script.UpdateArt(rune.rarity, rune.colourType, rune.runeListIndex);
                }
            }
            else
            {
                lockedImages[i].SetActive(true);
                lockedLevelNumbers[i].text = "LVL " + runeUnlockLvl.ToString();
                runeButtons[i].interactable = false;
            }
        }

        float damageMultt;
        float healthMultt;
        float moveSpeedMultt;
        float attackSpeedMultt;
        float magnetStrengthMultt;
        RuneManager.GetTotalEquippedRuneMults(out damageMultt, out healthMultt, out moveSpeedMultt, out attackSpeedMultt, out magnetStrengthMultt);
        SetTextPercent(damagePercentText, damageMultt);
        SetTextPercent(healthPercentText, healthMultt);
        SetTextPercent(moveSpeedPercentText, moveSpeedMultt);
        SetTextPercent(attackSpeedPercentText, attackSpeedMultt);
        SetTextPercent(magnetStrengthPercentText, magnetStrengthMultt);

        // The trigger fires once, and the index is then reset so later refreshes don't replay the
        // animation.
        if (newlyEquippedRuneIndex != -1)
        {
            runeAnimators[newlyEquippedRuneIndex].SetTrigger(equipAnimName);
            newlyEquippedRuneIndex = -1;
        }
    }

    void SetTextPercent(Text a_text, float a_multiplier)
    {
        // Converts the multiplier into a change: 1.15 becomes +0.15 and 0.9 becomes -0.1.
        var flooredValue = a_multiplier - 1;
        bool positiveValue = flooredValue >= 0;

        // The "%" format multiplies by 100 and keeps up to one decimal, so 0.15 gives "+15%",
        // 0.125 gives "+12.5%" and -0.1 gives "-10%". A multiplier of exactly 1 shows "+0%".
        a_text.text = (positiveValue ? "+" : "-") + Mathf.Abs(flooredValue).ToString("0.#%");
        // Only an exact zero gets the neutral colour.
        if (flooredValue == 0)
        {
            a_text.color = neutralEffectColour;
        }
        else if (positiveValue)
        {
            a_text.color = positiveEffectColour;
        }
        else
        {
            a_text.color = negativeEffectColour;
        }
    }

    public void SetRuneToSelect(int a_runeNumber)
    {
        // Tells the rune selection which equipped slot the next chosen rune goes into, then opens
        // that panel.
        MenuManager.instance.runeSelection.SetRuneSlotToUse(a_runeNumber);
        PanelManager.Instance.Transition(PanelID.RuneSelect, "On");
        AudioController.Play("UI_Select");
        AudioController.Play("UI_Rune_Select");
    }

    public void SetRuneImagesEnabled(bool a_enabled)
    {
        for (int i = 0; i < runeParents.Length; i++)
        {
            runeParents[i].gameObject.SetActive(a_enabled);
        }
    }
}
