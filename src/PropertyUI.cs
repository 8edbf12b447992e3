/*
 * Shows the player's attack, health and speed bonus percentages, plus one shared tooltip that
 * explains whichever bonus was clicked. On Start it hides the tooltip and caches its
 * RectTransform. For a player above level 1 whose damage and health bonuses are both still zero,
 * it seeds those two bonuses from the level-based amounts before drawing the labels. Each click
 * handler sets the tooltip's translated text and horizontal position, then restarts a single
 * three-second timer that hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropertyUI : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to wake is stored; later instances leave it pointing at the first.
    /// </summary>
    public static PropertyUI Instance;
    public GameObject Des;
    public Text desText;
    /// <summary>
    /// Filled in Start, so the click handlers rely on Start having run first.
    /// </summary>
    RectTransform desRecTransfrom;
    public Text AttackText;
    public Text HealthText;
    public Text SpeedText;
    public HorizontalLayoutGroup horizontalLayoutGroup;
    public GameObject SpeedLayout;




    void Awake()
    {
        if (Instance== null)
        {
            Instance = this;
        }

    }

    private void Start()
    {

        Des.SetActive(false);
        desRecTransfrom = Des.GetComponent<RectTransform>();

        int m_level = PlayerProfile.GetStatInt(PlayerProfileStats.Level);
        // Seeding only while both bonuses are zero keeps a later Start from adding the level bonus
        // a second time.
        if (m_level > 1 && SaveGameManager.DamageBonus==0 && SaveGameManager.HealthBonus==0)    
        {
                int m_ddamageUp = OutOfGameXPStats.Instance.GetDamageBonusForLevel(m_level);
                 int m_dhealthUp = OutOfGameXPStats.Instance.GetHealthBonusForLevel(m_level);
            SaveGameManager.DamageBonus = SaveGameManager.DamageBonus + m_ddamageUp;
            SaveGameManager.HealthBonus = SaveGameManager.HealthBonus + m_dhealthUp;
        }


        Refresh();
    }





    public void Refresh()
    {

        AttackText.text = "+" + SaveGameManager.DamageBonus.ToString() + "%";
        HealthText.text = "+" + SaveGameManager.HealthBonus.ToString() + "%";
        SpeedText.text = "+" + SaveGameManager.SpeedBonus.ToString() + "%";

        // The speed row shows only once the player's level reaches the unlock level; the -56 left
        // padding is applied only while that row is visible.
        if (PlayerProfile.GetStatInt(PlayerProfileStats.Level, 0) >= Yodo1OnlineManager.RewardTaskUnlockLevel)
        {
            SpeedLayout.SetActive(true);
            horizontalLayoutGroup.padding.left = -56;
        }
        else
        {
            SpeedLayout.SetActive(false);
            horizontalLayoutGroup.padding.left = 0;
        }
        
    }


    public void AttackClick()
    {
        Des.SetActive(true);
        desText.text = GUIUtils.GetTermTranslation("PropertyUI_Attack");
        desRecTransfrom.anchoredPosition = new Vector3(-120, 280, 0);

        // Cancelling before invoking means a second click restarts the full three seconds, rather
        // than an older timer hiding the new text early.
        CancelInvoke("DesDisappear");
        Invoke("DesDisappear", 3);
    
    }

    public void HealthClick()
    {
        CancelInvoke("DesDisappear");
        Des.SetActive(true);

        desText.text = GUIUtils.GetTermTranslation("PropertyUI_Health");

        desRecTransfrom.anchoredPosition = new Vector3(7, 280, 0);

        CancelInvoke("DesDisappear");
        Invoke("DesDisappear", 3);

    }

    public void SpeedClick()
    {
        Des.SetActive(true);

        desText.text = GUIUtils.GetTermTranslation("PropertyUI_Speed");
        desRecTransfrom.anchoredPosition = new Vector3(146, 280, 0);

        CancelInvoke("DesDisappear");
        Invoke("DesDisappear", 3);

    }

    void DesDisappear()
    {
        // Clears any other pending hide so that a stale timer cannot fire after this one.
        CancelInvoke("DesDisappear");
        Des.SetActive(false);
    }
}
