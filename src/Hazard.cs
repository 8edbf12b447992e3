using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Something left in the world that hurts the enemies of its owner who come within its radius,
/// each of them once.
/// </summary>
public class Hazard : MonoBehaviour
{
    /// <summary>
    /// Sent as the damage type byte, so each value equals its Player.DamageTypes twin.
    /// </summary>
    public enum EDamageSource
    {
        Hook = (int)Player.DamageTypes.Hook,
        Slam = (int)Player.DamageTypes.Slam,
        Spike = (int)Player.DamageTypes.Spike,
        DeathWall = (int)Player.DamageTypes.DeathWall,
    }

    [SerializeField] protected float radius = 1f;

    protected Controller owner;
    protected float damage;
    protected EDamageSource damageSource;

    readonly List<Player> playersHit = new List<Player>();

    protected virtual void Update()
    {
        if (!owner)
        {
            return;
        }
        for (int i = 0; i < Player.instances.Count; i++)
        {
            Player player = Player.instances[i];
            if (!player || player.isDead || player.controller == owner || playersHit.Contains(player)
                || (GameModeManager.instance.teamsEnabled && player.controller.team == owner.team))
            {
                continue;
            }
            float reach = radius * transform.localScale.x + player.scaledRadius;
            if ((player.position - transform.position).sqrMagnitude < reach * reach)
            {
                playersHit.Add(player);
                OnPlayerHit(player);
            }
        }
    }

    protected virtual void OnPlayerHit(Player a_player)
    {
        a_player.TakeDamage(damage, owner, (Player.DamageTypes)damageSource);
    }
}
