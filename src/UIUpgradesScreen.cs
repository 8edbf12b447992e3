/*
 * Upgrades screen with three nav tabs. Start links each tab's notification icon to the scroll
 * nav's upgrades icon and fills the warning text. SetHighlightedIcon fires animator triggers so
 * one tab shows Pressed and the other two Normal. OnEnable reapplies the stored tab and shows or
 * hides the try-skill tip.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUpgradesScreen : MonoBehaviour
{
    /// <summary>
    /// Values 0, 1 and 2 match the int passed to SetHighlightedIcon.
    /// </summary>
    private enum NavTabs
    {
        Abilities,
        Skills,
        Runes
    }

    [Header("Nav Tabs")]
    public NotiIconWithChildren abilitiesTabNotiIcon;
    public NotiIconWithChildren skillsTabNotiIcon;
    public NotiIconWithChildren runesTabNotiIcon;

    [SerializeField] private Animator abilityTabHighlight;
    [SerializeField] private Animator skillsTabHighlight;
    [SerializeField] private Animator runesTabHighlight;

    [SerializeField] private GameObject warningobj;
    [SerializeField] private Text text;

    [SerializeField] private GameObject TryskillTips;
    // currently selected icon
    private NavTabs selectedPanel;


    void Start()
    {
        abilitiesTabNotiIcon.Init(MenuManager.instance.scrollNav.notiIconUpgrades);
        skillsTabNotiIcon.Init(MenuManager.instance.scrollNav.notiIconUpgrades);
        runesTabNotiIcon.Init(MenuManager.instance.scrollNav.notiIconUpgrades);
        UpgradeWarin.instance.showTxt(warningobj, text);
    }

    void OnEnable()
    {
        // Reapplies the stored tab's triggers each time the screen is shown; selectedPanel starts
        // as Abilities.
        SetHighlightedIcon((int)selectedPanel);
        TryskillTips.SetActive(MenuManager.ShowTrySillTips());
    }

    public void SetHighlightedIcon(int a_icon)
    {
        // Cast without a range check; a value outside 0 to 2 is stored but matches no case, so no
        // trigger fires.
        selectedPanel = (NavTabs)a_icon;

        switch (selectedPanel)
        {
            case NavTabs.Abilities:
                {
                    abilityTabHighlight.SetTrigger("Pressed");
                    skillsTabHighlight.SetTrigger("Normal");
                    runesTabHighlight.SetTrigger("Normal");
                    break;
                }
            case NavTabs.Skills:
                {
                    abilityTabHighlight.SetTrigger("Normal");
                    skillsTabHighlight.SetTrigger("Pressed");
                    runesTabHighlight.SetTrigger("Normal");
                    break;
                }
            case NavTabs.Runes:
                {
                    abilityTabHighlight.SetTrigger("Normal");
                    skillsTabHighlight.SetTrigger("Normal");
                    runesTabHighlight.SetTrigger("Pressed");
                    break;
                }
        }
    }

    public void ChangeSkillClick()
    {
        // Only while the tip is showing: clears the saved flag and hides both this tip and the
        // menu's.
        if (TryskillTips.activeSelf)
        {
            SaveGameManager.isShowedTrySkillTips = false;
            MenuManager.instance.TryskillTips.SetActive(false);
            TryskillTips.SetActive(false);
        }
    }
}
