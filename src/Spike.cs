using UnityEngine;

/// <summary>
/// Spike pickup dropped behind its owner: it knocks back and hurts the enemies who touch it, and
/// goes away after the spike duration. It grows with its owner's level, or takes the battle
/// royale size.
/// </summary>
public class Spike : Hazard
{
    public void InitWithSpawnerID(int a_ownerId)
    {
        owner = Controller.GetControllerFromIndex(a_ownerId);
        damageSource = EDamageSource.Spike;
        damage = dalratra.Singleton<PickupStats>.Instance.allPickupStats[Pickup.Types.Spike].amount;

        DefaultVariables variables = dalratra.Singleton<DefaultVariables>.Instance;
        float size = GameModeManager.instance.inBattleRoyale
            ? variables.GetFloat(StaticStrings.VariablesKeys.spikeSizeBROverride)
            : 1f + variables.GetFloat(StaticStrings.VariablesKeys.spikeSizeIncreasePerLevel) * (owner.level - 1);
        transform.localScale = Vector3.one * size;

        Destroy(gameObject, variables.GetFloat(StaticStrings.VariablesKeys.spikeDuration));
    }

    protected override void OnPlayerHit(Player a_player)
    {
        DefaultVariables variables = dalratra.Singleton<DefaultVariables>.Instance;
        Vector3 away = Helpers.RemoveYComponent(a_player.position - transform.position);
        Vector3 knockback = away == Vector3.zero ? Vector3.zero
            : away.normalized * variables.GetFloat(StaticStrings.VariablesKeys.spikeKnockbackSpeed) * variables.GetFloat(StaticStrings.VariablesKeys.spikeKnockbackDuration);
        a_player.TakeDamage(damage, owner, Player.DamageTypes.Spike, knockback);

        GameObject impact = a_player.controller.spikeImpactPFX;
        impact.SetActive(false);
        impact.SetActive(true);
        CameraShake.instance.StartCameraShakeAtPosition(StaticStrings.CameraShakes.spike, transform.position);
    }
}
