using UnityEngine;

/// <summary>
/// The controller of the local player: it is driven by the virtual stick and the HUD buttons, and
/// carries what the end-of-round screens read about this player.
/// </summary>
public class PlayerController : Controller
{
    public static PlayerController localInstance;

    internal int coinsGained;
    internal int profileXPGained;

    float previousLivesTimeAlive;
    float? timeAliveAtRoundEnd;

    /// <summary>
    /// Time alive over every life of the round, from the round's start to its end.
    /// </summary>
    public float totalTimeAlive { get { return timeAliveAtRoundEnd ?? previousLivesTimeAlive + (isDead ? 0f : timeAlive); } }

    /// <summary>
    /// The level grid is built here, before this player or anything else registers in it. Then the
    /// saved name, abilities, runes and outfit are loaded. The unique id is already set, so this
    /// completes the last initialisation stages and the body spawns at once, before the game
    /// controller that a loaded match scene starts next reads it.
    /// </summary>
    protected override void Awake()
    {
        localInstance = this;
        LevelManager.Init();
        base.Awake();
        eloRating = PlayerProfile.GetElo();
        playerNameString = SaveGameAccountInfo.Instance.DisplayName;
        if (GameModeManager.instance.teamsEnabled)
        {
            team = GetTeamWithLeastPlayers(this);
        }

        // In the tutorial each slot holds the ability numbered as the slot (dash, fireball), as its ability button shows.
        byte ability1 = SaveGameManager.showTutorial ? (byte)1 : (byte)SelectionMenuAbility.GetCurrentAbility(1);
        byte ability2 = SaveGameManager.showTutorial ? (byte)2 : (byte)SelectionMenuAbility.GetCurrentAbility(2);
        RuneManager.GetTotalEquippedRuneMults(out float damage, out float health, out float moveSpeed, out float attackSpeed, out float magnet);
        SetAbilitiesAndSkillsAndRunes(ability1, ability2, GetMetaLevel(ability1), GetMetaLevel(ability2), damage, health, moveSpeed, attackSpeed, magnet);

        SetEquip(Equipment.MakeFromPlayerPrefs(), team);
        UniqueIdHasBeenSet();
        CheckBuffVideoIsShow();
    }

    static byte GetMetaLevel(byte a_ability)
    {
        return MetaAbilitiesStats.sortedStats.TryGetValue((Warrior.Ability.EAbilityType)a_ability, out MetaAbilitiesStats.MetaAbilityStats stats) ? (byte)stats.level : (byte)0;
    }

    protected override void Update()
    {
        if (timeAliveAtRoundEnd == null && PhotonGameController.instance && PhotonGameController.instance.isGameEnded)
        {
            timeAliveAtRoundEnd = totalTimeAlive;
        }
        base.Update();
        if (controlledPlayer && VirtualStick.controlInstance)
        {
            controlledPlayer.moveDirection = VirtualStick.controlInstance.direction3D;
        }
    }

    public override void OnDeath()
    {
        bool wasDead = isDead;
        float lifeTime = timeAlive;
        base.OnDeath();
        if (!wasDead && isDead)
        {
            previousLivesTimeAlive += lifeTime;
        }
    }

    /// <summary>
    /// The round starts: the life begun in the menu counts only from here.
    /// </summary>
    public override void ResetFromPregameFinishedAll()
    {
        base.ResetFromPregameFinishedAll();
        previousLivesTimeAlive = isDead ? 0f : -timeAlive;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (localInstance == this)
        {
            localInstance = null;
        }
    }

    /// <summary>
    /// Starts the next attack of the combo, facing the weapon aim when the stick set one; a charged
    /// attack is the combo's fourth hit.
    /// </summary>
    public void Attack(bool a_charged)
    {
        if (!controlledPlayer)
        {
            return;
        }
        if (attackChargeDirection != Vector3.zero && controlledPlayer.currentAttackNumber == 0)
        {
            controlledPlayer.transform.rotation = Quaternion.LookRotation(Helpers.RemoveYComponent(attackChargeDirection));
        }
        controlledPlayer.Attack(a_charged ? 4 : 0);
    }

    /// <summary>
    /// The attack button is let go: the weapon aim is dropped.
    /// </summary>
    public void ReleasedAttack()
    {
        attackChargeDirection = Vector3.zero;
    }

    /// <summary>
    /// The skill effects of the saved pack, weapon and colour for both abilities.
    /// </summary>
    public void SetPlayerSkillEffect()
    {
        ResetSkillEffect();
        string packId = PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.packChoice, "");
        string weaponId = PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.weaponChoice, "");
        string colourId = PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.colourChoice, "");
        SetSkillEffect(ability1, packId, weaponId, colourId);
        SetSkillEffect(ability2, packId, weaponId, colourId);
    }

    /// <summary>
    /// Wears one tried item over the current outfit; a pack brings its hat, face and tail.
    /// </summary>
    public void ResetEquip(SelectionMenuEquipment.EquipmentTypes a_type, string a_itemId)
    {
        Equipment outfit = equip;
        switch (a_type)
        {
            case SelectionMenuEquipment.EquipmentTypes.PACK:
                PackItemStats.PackStat pack = dalratra.Singleton<PackItemStats>.Instance.GetStatByID(a_itemId);
                outfit.hat = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.HAT, pack.hat);
                outfit.face = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.FACE, pack.face);
                outfit.tail = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.TAIL, pack.tail);
                break;
            case SelectionMenuEquipment.EquipmentTypes.WEAPON:
                outfit.weapon = Global.GetIndexOfItemWithId(a_type, a_itemId);
                break;
            case SelectionMenuEquipment.EquipmentTypes.COLOR:
                outfit.colour = Global.GetIndexOfItemWithId(a_type, a_itemId);
                break;
            case SelectionMenuEquipment.EquipmentTypes.HAT:
                outfit.hat = Global.GetIndexOfItemWithId(a_type, a_itemId);
                break;
            case SelectionMenuEquipment.EquipmentTypes.FACE:
                outfit.face = Global.GetIndexOfItemWithId(a_type, a_itemId);
                break;
            case SelectionMenuEquipment.EquipmentTypes.TAIL:
                outfit.tail = Global.GetIndexOfItemWithId(a_type, a_itemId);
                break;
        }
        RefreshBlob(outfit);
    }

    /// <summary>
    /// Moves the body to a fresh spawn point of the current map.
    /// </summary>
    public void RandomPlayerPosition()
    {
        SpawnPosManager.instance.GetSpawnPosition(this, (a_index, a_position) =>
        {
            spawnPos = a_position;
            spawnPosIndex = a_index;
            if (controlledPlayer)
            {
                controlledPlayer.transform.position = a_position;
            }
        });
    }

    /// <summary>
    /// The video buff is offered once per round in free-for-all (levels) and Infiniti
    /// (invincibility).
    /// </summary>
    public void CheckBuffVideoIsShow()
    {
        bool show = (GameModeManager.instance.inFreeForAll && !VideoBuffButton.isWatchedVideoBuffInFreeForAll)
            || (GameModeManager.instance.inInfiniti && !VideoBuffButton.isWatchedVideoBuffInInfiniti);
        VideoBuffButton.Toggle(show);
        if (show && VideoBuffButton.instance)
        {
            VideoBuffButton.instance.ChangeFont();
        }
    }

    /// <summary>
    /// Awards the highest bomb multi-kill medal the kill count reaches.
    /// </summary>
    public void RpcCheckForBombKillMedal(byte a_bombKillCount)
    {
        MedalTypesStats.MedalTypesStat best = null;
        MedalTypesStats.MedalTypesStat[] stats = dalratra.Singleton<MedalTypesStats>.Instance.stats;
        for (int i = 0; i < stats.Length; i++)
        {
            if (stats[i].MedalType == MedalTypes.KillMultipleWithBomb && a_bombKillCount >= stats[i].Value1 && (best == null || stats[i].Value1 > best.Value1))
            {
                best = stats[i];
            }
        }
        if (best == null)
        {
            return;
        }
        MedalsManager.instance.medalsObtainedThisGame.TryGetValue(best.MedalId, out int count);
        MedalsManager.instance.medalsObtainedThisGame[best.MedalId] = count + 1;
        if (MedalsUI.instance)
        {
            MedalsUI.instance.AddMedal(best.MedalId);
        }
    }
}
