/*
 * Runs the reward screen for a finished reward task. It shows the player's equipped outfit on a
 * podium, title and description text, and a light-ball effect that drops onto the podium and swaps
 * it. On enable the texts are filled from the current reward type and feat type, and the effect is
 * put back at y=800. While the effect is active, Update schedules moveLightBall one second later;
 * that method eases the effect downward, and once y is 0 or below it swaps in the feat-type podium
 * and schedules the effect to hide. Closing disables the panel and calls RewardTaskPanel's reward
 * callback half a second later.
 */
using System;
using dalratra;
using UnityEngine;
using UnityEngine.UI;

public class RewardTaskRewardPanel : MonoBehaviour
{
    public GameObject fx_changePodium;


    public SpawnObjectOnCreate playerPreviews;
    internal ArtContainer playerArt;



    public Transform podiumParent;


    public Text m_extraRewardDes;
    public Text m_rewardTitle;
    RectTransform fxRectranfrom;



    private int equippedColor;
    private int equippedWeapon;
    private int equippedHat;
    private int equippedFace;
    private int equippedTail;
    private string pack;

    private void Start()
    {

         
        fxRectranfrom = fx_changePodium.GetComponent<RectTransform>();
        fx_changePodium.SetActive(true);
        fxRectranfrom.anchoredPosition=new Vector3(0,800,0);

        RefreshBlobEquipment(playerPreviews);
    }

    private void OnEnable()
    {
        // The translation key is the current reward type's name followed by "_Prerogative".
        m_extraRewardDes.text = String.Format(GUIUtils.GetTermTranslation(RewardTaskManager.Instance.m_currentLevel.m_rewardType + "_Prerogative"));
        // The translated feat type is passed as an argument into the translated title.
        m_rewardTitle.text = GUIUtils.GetTermTranslation("RewardTask_Title", GUIUtils.GetTermTranslation(SaveGameManager.PlayerFeatType));

        fx_changePodium.SetActive(true);
        fxRectranfrom = fx_changePodium.GetComponent<RectTransform>();
        // The reset runs on every enable, so the drop replays each time the panel opens.
        fxRectranfrom.anchoredPosition = new Vector3(0, 800, 0);
    }

    private void Update()
    {
        if (fx_changePodium.activeSelf)
        {
            Invoke("moveLightBall", 1f);
        }
    }

    void moveLightBall()
    {
        if (fxRectranfrom.anchoredPosition.y > 0)
        {
            // Each call moves 15·deltaTime of the remaining distance. At 60 fps that factor is
            // 0.25, so y goes from 800 to 800 + (−25 − 800) × 0.25 = 593.75. The target of −25
            // lies below the 0 threshold, so y actually crosses 0 instead of only approaching it.
            fxRectranfrom.anchoredPosition = Vector3.Lerp(fxRectranfrom.anchoredPosition, new Vector3(0, -25,-100), 15 * Time.deltaTime);
        }
        else
        {
            Invoke("destory", 1f);

            ChangePodiumByTask(SaveGameManager.PlayerFeatType, podiumParent);
        }

    }

    void destory()
    {
        fx_changePodium.SetActive(false);
    }

    //Equip player
    public void RefreshBlobEquipment(SpawnObjectOnCreate m_playerPreviews)
    {
        playerArt = new ArtContainer();
        playerArt = m_playerPreviews.GetSpawnedObjectOrSpawnIfNotYetSpawned().GetComponent<ArtContainer>();

        // Each saved item id is turned into an index into the matching Global.settings list; a
        // missing saved value is looked up as an empty string.
        equippedColor = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.COLOR, PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.colourChoice, ""));
        equippedWeapon = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.WEAPON, PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.weaponChoice, ""));
        equippedHat = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.HAT, PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.hatChoice, ""));
        equippedFace = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.FACE, PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.faceChoice, ""));
        equippedTail = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.TAIL, PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.tailChoice, ""));
        pack = PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.packChoice, "");
        // A pack that is not in the inventory falls back to the id of the first entry in
        // packItemStats.
        if (SaveGameInventory.Instance.GetItem(pack) == null)
        {
            pack = PackItemStats.packItemStats[0].packID;
        }


        PackItemStats.PackStat packStat = PackItemStats.Instance.GetStatByID(pack);
        // A pack's own hat, tail and face, when set, replace the player's saved choices for those
        // slots.
        if (!string.IsNullOrEmpty(packStat.hat))
        {
            equippedHat = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.HAT, packStat.hat, false);
        }
        if (!string.IsNullOrEmpty(packStat.tail))
        {
            equippedTail = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.TAIL, packStat.tail, false);
        }
        if (!string.IsNullOrEmpty(packStat.face))
        {
            equippedFace = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.FACE, packStat.face, false);
        }



        // The indices are used directly to index the settings lists.
        UnlockableColour equippedColourItem = Global.settings.colours[equippedColor];
        playerArt.SwapMaterial(equippedColourItem.innerMaterial, equippedColourItem.outerMaterial);

        playerArt.EquipItems(Global.settings.weaponsSingleHanded[equippedWeapon], Global.settings.hats[equippedHat], Global.settings.faces[equippedFace], Global.settings.tails[equippedTail]);
    }



    GameObject newPodium;
    public void ChangePodiumByTask(string type,Transform m_podiumParent)
    {
        // Both the tracked podium and any other children of the parent are cleared before the new
        // one is created.
        if (newPodium != null)
        {
            Destroy(newPodium);
        }
        UnlockablePrefab podiumPrefab = GetPodiumPrefab(type, Global.settings.featsPodiums);
        Helpers.RemoveAllChildren(m_podiumParent);
        
        newPodium = Instantiate(podiumPrefab.prefab, m_podiumParent);
        Helpers.SetLayerRecursively(newPodium, m_podiumParent.gameObject.layer, true);
    }

    private UnlockablePrefab GetPodiumPrefab(string a_itemId, UnlockablePrefabList a_list)
    {
        // Linear search by id; when nothing matches, it logs an error and returns null.
        for (int i = 0; i < a_list.Count; i++)
        {
            UnlockablePrefab unlockablePrefab = a_list[i];
            if (unlockablePrefab.id == a_itemId)
            {
                return unlockablePrefab;
            }
        }
        Debug.LogError("Could not find " + a_itemId + " in GlobalSettings prefab list");
        return null;
    }


    public void closeUI()
    {
        PanelManager.Instance.DisableScreen(PanelID.RewardTaskRewardPanel);
        // The reward callback runs half a second after the panel is disabled.
        Invoke("InvokeCallback", 0.5f);
    }

    private void InvokeCallback()
    {
        RewardTaskPanel.Instance.OnRewardCallback();
    }
   
    
  
    /// <summary>
    /// With no argument, the "Basic" podium is shown.
    /// </summary>
    public void InitPodium(string prePlayerFeatType= "Basic")
    {
        ChangePodiumByTask(prePlayerFeatType, podiumParent);
    }



    //When the task rewards
    public void getPlayerAndPodium(string type, Transform m_podiumParent, SpawnObjectOnCreate m_playerPreviews)
    {
        RefreshBlobEquipment(m_playerPreviews);


        UnlockablePrefab podiumPrefab = GetPodiumPrefab(type, Global.settings.featsPodiums);
        Helpers.RemoveAllChildren(m_podiumParent);
        // Unlike ChangePodiumByTask, the new podium is not stored in newPodium; only removing the
        // parent's children clears it.
        Helpers.SetLayerRecursively(Instantiate(podiumPrefab.prefab, m_podiumParent), m_podiumParent.gameObject.layer, true);

    }



}
