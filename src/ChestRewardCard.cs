/*
 * Fills one chest-reward card from a reward: it sets the amount and name labels, shows the rarity
 * and duplicate/upgrade hierarchies, and builds a 3D preview. The preview is either a prefab
 * spawned under container3D or, for equipment, a spawned blob mannequin dressed with the item. It
 * then places the preview with a per-row transform from ChestRewardCardTransformStats, plays the
 * fly-out animation for the card's slot, and starts a delayed star coroutine. The mannequin and
 * spawnedReward3D stay on the card between calls, so Populate can run again on the same card. The
 * lookup helpers search the Global.settings lists by id.
 */
using dalratra;
using System.Collections;
using UnityEngine;

public class ChestRewardCard : MonoBehaviour
{
    /// <summary>
    /// Slot the card flies out to; each value selects one of the three animation state names below.
    /// </summary>
    public enum Positions
    {
        Left,
        Middle,
        Right
    }

    [Header("Hierarchy")]
    [SerializeField] private TextMesh itemNameLabel;
    [SerializeField] private TextMesh itemAmountLabel;
    [SerializeField] private GameObject commonHierarchy;
    [SerializeField] private GameObject rareHierarchy;
    [SerializeField] private GameObject legendaryHierarchy;
    [SerializeField] private GameObject mythicHierarchy;
    [SerializeField] private GameObject duplicateHierarchy;
    [SerializeField] private GameObject fxUpgradeHierarchy;
    [SerializeField] private GameObject star1;
    [SerializeField] private GameObject star2;
    [SerializeField] private TextMesh duplicateAmount;
    /// <summary>
    /// Parent for every prefab spawned as the reward preview; the spawned object is tracked in
    /// spawnedReward3D.
    /// </summary>
    [SerializeField] private Transform container3D;

    [Header("Animation")]
    [SerializeField] private Animator anim;
    /// <summary>
    /// These strings are passed to Animator.Play, so they must match state names in the assigned
    /// Animator.
    /// </summary>
    [SerializeField] private string animNameLeft = "FlyOutLeft";
    [SerializeField] private string animNameMiddle = "FlyOutMiddle";
    [SerializeField] private string animNameRight = "FlyOutRight";

    [Header("Reward Prefabs")]
    [SerializeField] private GameObject powerGelPrefab;
    [SerializeField] private GameObject blobPrefab;
    [SerializeField] private GameObject gemPackPrefabCommon;
    [SerializeField] private GameObject gemPackPrefabRare;
    [SerializeField] private GameObject gemPackPrefabLegendary;
    [SerializeField] private GameObject gemPackPrefabMythic;
    [SerializeField] private GameObject coinPrefab;

    [Header("Reward Equipment Blob")]
    [SerializeField] private SpawnObjectOnCreate blobSpawner;
    [SerializeField] private Material blobInnerMatEquipment;
    [SerializeField] private Material blobOuterMatEquipment;
    [SerializeField] private Material blobEyesMatEquipment;
    /// <summary>
    /// Tint applied to the mannequin's inner renderer through the "_Tint" property, chosen by the
    /// reward's rarity for equipment rewards only.
    /// </summary>
    [SerializeField] private Color blobInnerColorCommon = Color.grey;
    [SerializeField] private Color blobInnerColorRare = Color.blue;
    [SerializeField] private Color blobInnerColorLegendary = Colors.Silver;
    [SerializeField] private Color blobInnerColorMythic = Colors.Gold;


    /// <summary>
    /// Taken from blobSpawner on each Populate call; it is created only on the first call and
    /// reused after that.
    /// </summary>
    private ArtContainer blobMannequin;
    /// <summary>
    /// Preview object this card owns; it is destroyed at the start of the next Populate so previews
    /// don't pile up in container3D.
    /// </summary>
    private GameObject spawnedReward3D;

    private Renderer blobMannequinInner;

    /// <summary>
    /// Fills the card with content based on the item type, also plays animation starting from the assigned position
    /// </summary>
    public void Populate(ChestRewardScreen.Reward a_reward, Positions a_position, bool a_playAnim = true)
    {
        // The mannequin is spawned lazily and must carry an ArtContainer, because the code below
        // uses its renderers and equip methods without checking for null.
        blobMannequin = blobSpawner.GetSpawnedObjectOrSpawnIfNotYetSpawned().GetComponent<ArtContainer>();

        blobMannequinInner = blobMannequin.blobInnerRenderer;

        // Removes items equipped by an earlier Populate so slots from a previous reward don't
        // carry over.
        blobMannequin.ClearItems();
        
        // Here && binds tighter than ||, so the amount shows when the count is non-zero and the
        // reward is not a duplicate, or whenever the reward is Gems. For example, Gems with count
        // 0 still shows "0", while a duplicate equipment reward with count 3 hides the amount and
        // shows a name instead.
        if (a_reward.itemCount != 0 && string.IsNullOrEmpty(a_reward.isDuplicate) || a_reward.itemType == ChestItemTypes.Gems)
        {
            itemAmountLabel.text = a_reward.itemCount.ToString();
            itemAmountLabel.gameObject.SetActive(true);
        }
        else
        {
            itemAmountLabel.gameObject.SetActive(false);
            if (a_reward.RewardIsNull)
            {
                // The else branch also runs for duplicates and zero counts, and it needs a reward
                // identity to build the display-name key, so it stops here with the type and
                // rarity in the message.
                throw new UnityException($"itemCount is 0 but Reward.playFabItem is null, stat = {a_reward.itemType} / {a_reward.rarity}");
            }

            // The translation key is the shown item's id plus "_DISPLAYNAME": the duplicate's id
            // when isDuplicate is set, otherwise RewardID. PowerGel, Gems and Coins overwrite this
            // label again in the switch below.
            itemNameLabel.text = string.IsNullOrEmpty(a_reward.isDuplicate) ? GUIUtils.GetTermTranslation($"{a_reward.RewardID}_DISPLAYNAME") : GUIUtils.GetTermTranslation($"{a_reward.isDuplicate}_DISPLAYNAME");
        }


        // For a duplicate, exactly one of these two shows: the duplicate hierarchy when the saved
        // obtain count for RewardID is 0, the upgrade effect otherwise. A non-duplicate shows
        // neither.
        duplicateHierarchy.SetActive(!string.IsNullOrEmpty(a_reward.isDuplicate) && SaveGameBase<SavePlayerObtainEquipeCount>.Instance.GetData(a_reward.RewardID) == 0);
        fxUpgradeHierarchy.SetActive (!string.IsNullOrEmpty(a_reward.isDuplicate) && SaveGameBase<SavePlayerObtainEquipeCount>.Instance.GetData(a_reward.RewardID) != 0);
        // Both stars start hidden; PlayStarAnimator turns them on later if the upgrade effect is
        // active.
        star1.SetActive(false);
        star2.SetActive(false);

        commonHierarchy.SetActive(a_reward.rarity == ItemRarities.Common);
        rareHierarchy.SetActive(a_reward.rarity == ItemRarities.Rare);
        legendaryHierarchy.SetActive(a_reward.rarity == ItemRarities.Legendary);
        mythicHierarchy.SetActive(a_reward.rarity == ItemRarities.Mythic);

        // Set for every reward, e.g. a count of 3 gives "+3"; the hierarchy holding it is only
        // visible for duplicates.
        duplicateAmount.text = "+" + a_reward.itemCount.ToString();

        if (spawnedReward3D != null)
        {
            Destroy(spawnedReward3D);
            spawnedReward3D = null;
        }

        // The mannequin is only visible for equipment; every other type uses a spawned prefab
        // instead.
        blobMannequin.gameObject.SetActive(a_reward.itemType == ChestItemTypes.Equipment);

        switch (a_reward.itemType)
        {
            case ChestItemTypes.PowerGel:
                itemNameLabel.text = "POWERGEL";
                spawnedReward3D = Instantiate(powerGelPrefab, container3D);
                Singleton<ChestRewardCardTransformStats>.Instance.cardTransforms[ChestRewardCardTransformStats.Row.PowerGel].UpdateTransform(spawnedReward3D.transform);
                break;
            case ChestItemTypes.Equipment:
                // A duplicate shows the item named in isDuplicate, so that id drives the equipment
                // type and the lookups.
                string itemId = string.IsNullOrEmpty(a_reward.isDuplicate) ? a_reward.RewardID : a_reward.isDuplicate;
                SelectionMenuEquipment.EquipmentTypes equipmentType = SelectionMenuEquipment.GetTypeFromPlayFabItemId(itemId);



                // Colours only recolour the mannequin with no items. The break leaves the outer
                // switch, so the equipment materials, eye materials and rarity tint below are not
                // applied.
                if(equipmentType == SelectionMenuEquipment.EquipmentTypes.COLOR)
                {
                    Singleton<ChestRewardCardTransformStats>.Instance.cardTransforms[ChestRewardCardTransformStats.Row.Colour].UpdateTransform(blobMannequin.transform);
                    UnlockableColour col = GetColour(itemId, Global.settings.colours);
                    blobMannequin.SwapMaterial(col.innerMaterial, col.outerMaterial);
                    blobMannequin.EquipItems(null, null, null, null);
                    break;
                }

                // Slots the reward doesn't set keep these "no item" entries, and the weapon stays
                // null; all four are passed to EquipItems together.
                UnlockableWeapon weapon = null;
                UnlockablePrefab hat = GetEquipmentPrefab("HAT_No Helmet", Global.settings.hats);
                UnlockablePrefab face = GetEquipmentPrefab("FACE_No Face", Global.settings.faces);
                UnlockablePrefab tail = GetEquipmentPrefab("TAIL_No Back", Global.settings.tails);

                switch (equipmentType)
                {
                    case SelectionMenuEquipment.EquipmentTypes.WEAPON:
                        weapon = GetWeaponPrefab(itemId);
                        Singleton<ChestRewardCardTransformStats>.Instance.cardTransforms[ChestRewardCardTransformStats.Row.Weapon].UpdateTransform(blobMannequin.transform);
                        break;
                    case SelectionMenuEquipment.EquipmentTypes.HAT:
                        hat = GetEquipmentPrefab(itemId, Global.settings.hats);
                        Singleton<ChestRewardCardTransformStats>.Instance.cardTransforms[ChestRewardCardTransformStats.Row.Hat].UpdateTransform(blobMannequin.transform);
                        break;
                    case SelectionMenuEquipment.EquipmentTypes.FACE:
                        face = GetEquipmentPrefab(itemId, Global.settings.faces);
                        Singleton<ChestRewardCardTransformStats>.Instance.cardTransforms[ChestRewardCardTransformStats.Row.Face].UpdateTransform(blobMannequin.transform);
                        break;
                    case SelectionMenuEquipment.EquipmentTypes.TAIL:
                        tail = GetEquipmentPrefab(itemId, Global.settings.tails);
                        Singleton<ChestRewardCardTransformStats>.Instance.cardTransforms[ChestRewardCardTransformStats.Row.Tail].UpdateTransform(blobMannequin.transform);
                        break;
                    // A pack can fill tail, face and hat at once. Each non-empty slot is looked up
                    // and applies its own row's transform, in the order tail, face, hat.
                    case SelectionMenuEquipment.EquipmentTypes.PACK:
                        PackItemStats.PackStat pack = Singleton<PackItemStats>.Instance.GetStatByID(itemId);

                        if (!string.IsNullOrEmpty(pack.tail))
                        {
                            tail = GetEquipmentPrefab(pack.tail, Global.settings.tails);
                            Singleton<ChestRewardCardTransformStats>.Instance.cardTransforms[ChestRewardCardTransformStats.Row.Tail].UpdateTransform(blobMannequin.transform); ;
                        }
                        if (!string.IsNullOrEmpty(pack.face))
                        {
                            face = GetEquipmentPrefab(pack.face, Global.settings.faces);
                            Singleton<ChestRewardCardTransformStats>.Instance.cardTransforms[ChestRewardCardTransformStats.Row.Face].UpdateTransform(blobMannequin.transform);
                        }
                        if (!string.IsNullOrEmpty(pack.hat))
                        {
                            hat = GetEquipmentPrefab(pack.hat, Global.settings.hats);
                            Singleton<ChestRewardCardTransformStats>.Instance.cardTransforms[ChestRewardCardTransformStats.Row.Hat].UpdateTransform(blobMannequin.transform);
                        }
                        break;
                    default:
                        // Any equipment type other than colour, weapon, hat, face, tail or pack is
                        // rejected here.
                        throw new UnityException($"Unhandled EquipmentType '{equipmentType}' from ItemId '{itemId}'");
                }

                blobMannequin.EquipItems(weapon, hat, face, tail);

                // Setting all childGameObjects to be BlobAgentMesh_Preview, so we don't get any shadows on those in the reward guis
                Helpers.SetLayerRecursively(blobMannequin.gameObject, 14, true);

                // The equipment look replaces the mannequin's inner and outer materials, and every
                // eye renderer gets the same shared eye material.
                blobMannequin.SwapMaterial(blobInnerMatEquipment, blobOuterMatEquipment);
                for (int i = 0; i < blobMannequin.eyesRenderer.Length; i++)
                {
                    blobMannequin.eyesRenderer[i].sharedMaterial = blobEyesMatEquipment;
                }

                // Renderer.material works on this renderer's own material instance, so the tint
                // does not change the shared inner material asset.
                switch (a_reward.rarity)
                {
                    case ItemRarities.Common:
                        blobMannequinInner.material.SetColor("_Tint", blobInnerColorCommon);
                        break;
                    case ItemRarities.Rare:
                        blobMannequinInner.material.SetColor("_Tint", blobInnerColorRare);
                        break;
                    case ItemRarities.Legendary:
                        blobMannequinInner.material.SetColor("_Tint", blobInnerColorLegendary);
                        break;
                    case ItemRarities.Mythic:
                        blobMannequinInner.material.SetColor("_Tint", blobInnerColorMythic);
                        break;
                    default:
                        throw new UnityException("Unhandled Item Rarity " + a_reward.rarity);
                }
                break;
            case ChestItemTypes.Rune:
                spawnedReward3D = Instantiate(Global.settings.runePrefab, container3D);

                RuneArt runeArt = spawnedReward3D.GetComponent<RuneArt>();

                // As for equipment, a duplicate shows the rune it converted from (isDuplicate).
                Rune rune = Singleton<RuneStats>.Instance.allRunes[string.IsNullOrEmpty(a_reward.isDuplicate) ? a_reward.RewardID : a_reward.isDuplicate];
                // The rune's own rarity, colour type and list index come from RuneStats; the
                // reward's rarity field is not used for the rune art.
                runeArt.UpdateArt(rune.rarity, rune.colourType, rune.runeListIndex);
                Singleton<ChestRewardCardTransformStats>.Instance.cardTransforms[ChestRewardCardTransformStats.Row.Rune].UpdateTransform(spawnedReward3D.transform);
                break;
            case ChestItemTypes.Gems:
                itemNameLabel.text = GUIUtils.GetTermTranslation("GEMS");

                // GetGemPackPrefab throws for a rarity outside the four handled ones, so no gem
                // preview is spawned then.
                spawnedReward3D = Instantiate(GetGemPackPrefab(a_reward.rarity), container3D);
                // Setting all childGameObjects to be BlobAgentMesh_Preview, so we don't get any shadows on those in the reward guis
                Helpers.SetLayerRecursively(spawnedReward3D, 14, true);

                Singleton<ChestRewardCardTransformStats>.Instance.cardTransforms[ChestRewardCardTransformStats.Row.GemPack].UpdateTransform(spawnedReward3D.transform);
                break;
            case ChestItemTypes.Coins:
                itemNameLabel.text = GUIUtils.GetTermTranslation("COINS");

                spawnedReward3D = Instantiate(coinPrefab, container3D);
                // Setting all childGameObjects to be BlobAgentMesh_Preview, so we don't get any shadows on those in the reward guis
                Helpers.SetLayerRecursively(spawnedReward3D, 14, true);

                Singleton<ChestRewardCardTransformStats>.Instance.cardTransforms[ChestRewardCardTransformStats.Row.GemPack].UpdateTransform(spawnedReward3D.transform);
                break;
            default:
                throw new UnityException("Unhandled Item Type " + a_reward.itemType);
        }

        // Runs for every type that spawned a prefab (PowerGel, Rune, Gems, Coins). Equipment left
        // spawnedReward3D null, so it is skipped here.
        if (spawnedReward3D != null)
        {
            // Setting all childGameObjects to be BlobAgentMesh_Preview, so we don't get any shadows on those in the reward guis
            Helpers.SetLayerRecursively(spawnedReward3D, 14, true);
        }
          
        // Play the correct animation based on the position, which is decided in ChestRewardScreen        
        if (a_playAnim)
        {
            // With a_playAnim false the card shows in whatever pose its Animator already has, and
            // the position value is not checked.
            switch (a_position)
            {
                case Positions.Left:
                    anim.Play(animNameLeft);
                    break;
                case Positions.Middle:
                    anim.Play(animNameMiddle);
                    break;
                case Positions.Right:
                    anim.Play(animNameRight);
                    break;
                default:
                    throw new UnityException("Unhandled Position " + a_position);
            }
        }


        // Started whether or not the fly-out plays. It uses RewardID, the same key used for the
        // upgrade-effect check above.
        StartCoroutine(PlayStarAnimator(a_reward.RewardID));
    }
 
    /// <summary>
    /// Maps each of the four rarities to its serialized gem-pack prefab; any other value throws
    /// after the switch.
    /// </summary>
    private GameObject GetGemPackPrefab(ItemRarities a_rarity)
    {
        switch (a_rarity)
        {
            case ItemRarities.Common:
                return gemPackPrefabCommon;
            case ItemRarities.Rare:
                return gemPackPrefabRare;
            case ItemRarities.Legendary:
                return gemPackPrefabLegendary;
            case ItemRarities.Mythic:
                return gemPackPrefabMythic;
        }

        throw new UnityException("Unhandled Item Rarity " + a_rarity);
    }
   
    /// <summary>
    /// Linear search by id that only looks in the single-handed weapon list. If nothing matches it
    /// logs an error and returns null, and that null is then passed to EquipItems.
    /// </summary>
    private UnlockableWeapon GetWeaponPrefab(string a_itemId)
    {
        for (int i = 0; i < Global.settings.weaponsSingleHanded.Count; i++)
        {
            UnlockableWeapon unlockable = Global.settings.weaponsSingleHanded[i];

            if (unlockable.id == a_itemId)
            {
                return unlockable;
            }
        }

        Debug.LogError($"Could not find {a_itemId} in GlobalSettings prefab list");
        return null;
    }

    /// <summary>
    /// Linear search by id in the given list, returning the first match. If none is found it logs
    /// an error and returns null, so a bad default id such as "HAT_No Helmet" also yields null.
    /// </summary>
    private UnlockablePrefab GetEquipmentPrefab(string a_itemId, UnlockablePrefabList a_list)
    {
        for (int i = 0; i < a_list.Count; i++)
        {
            UnlockablePrefab unlockable = a_list[i];

            if (unlockable.id == a_itemId)
            {
                return unlockable;
            }
        }

        Debug.LogError($"Could not find {a_itemId} in GlobalSettings prefab list");
        return null;
    }
    /// <summary>
    /// Same search as GetEquipmentPrefab but over colours. A null result is dereferenced at once by
    /// the colour branch in Populate.
    /// </summary>
    private UnlockableColour GetColour(string a_itemId, UnlockableColourList a_list)
    {
        for (int i = 0; i < a_list.Count; i++)
        {
            UnlockableColour unlockable = a_list[i];

            if (unlockable.id == a_itemId)
            {
                return unlockable;
            }
        }

        Debug.LogError($"Could not find {a_itemId} in GlobalSettings prefab list");
        return null;
    }

    /// <summary>
    /// Waits one second, which gives the fly-out time to play, then shows stars only if the upgrade
    /// effect was turned on. It loops once per saved obtain count with half a second per step. With
    /// a count of 2: step 0 shows star1 and leaves star2 off, then step 1 keeps star1 and turns
    /// star2 on.
    /// </summary>
    private IEnumerator PlayStarAnimator(string rewardId)
    {
        yield return new WaitForSeconds(1.0f);

        if(fxUpgradeHierarchy.activeSelf)
        {
            int count = SaveGameBase<SavePlayerObtainEquipeCount>.Instance.GetData(rewardId);
            for (int i = 0; i < count; i++)
            {
                Debug.Log("i: " + i);

                // star1 is only switched while it is still hidden, so once shown it stays on for
                // the remaining steps.
                if (!star1.activeSelf)
                {
                    star1.SetActive(i == 0);
                }

                yield return new WaitForSeconds(0.5f);

                star2.SetActive(i == 1);
            }
        }
    }
}
