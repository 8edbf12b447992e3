/*
 * Returns an ability's cooldown for a level. When GameModeManager.instance.inInfiniti is true, the
 * cooldown comes from the InfinitiModeStats row for the local player or for the AI, and the level
 * is not used. Otherwise it comes from that ability's own stats table at the given level.
 */
using Warrior;
using Ability = Warrior.Ability;

namespace dalratra
{
    public static class AbilityStats
    {
        public static float GetCooldown(Ability.EAbilityType a_type, int a_level, bool isLocalPlayer)
        {
            float cooldown = 0;

            // Any ability type not listed here returns 0.
            switch (a_type)
            {
                case Ability.EAbilityType.Slam:
                    if (GameModeManager.instance.inInfiniti)
                    {
                        // isLocalPlayer selects the Player row, otherwise the AI row; each case
                        // reads the field for its own ability.
                        cooldown = InfinitiModeStats.Instance.GetDataForKey(isLocalPlayer ? InfinitiModeStats.Row.Player : InfinitiModeStats.Row.AI).slamCooling;
                    }
                    else
                    {
                        // Slam, Dash, Fireball and Hook pass a_level unchanged to their stats
                        // tables.
                        cooldown = SlamAbilityStats.Instance.GetCooldown(a_level);
                    }
                    break;
                case Ability.EAbilityType.Dash:
                    if (GameModeManager.instance.inInfiniti)
                    {
                        cooldown = InfinitiModeStats.Instance.GetDataForKey(isLocalPlayer ? InfinitiModeStats.Row.Player : InfinitiModeStats.Row.AI).dashCooling;
                    }
                    else
                    {
                        cooldown = DashAbilityStats.Instance.GetCooldown(a_level);
                    }
                    break;
                case Ability.EAbilityType.Fireball:
                    if (GameModeManager.instance.inInfiniti)
                    {
                        cooldown = InfinitiModeStats.Instance.GetDataForKey(isLocalPlayer ? InfinitiModeStats.Row.Player : InfinitiModeStats.Row.AI).fireballCooling;
                    }
                    else
                    {
                        cooldown = FireballAbilityStats.Instance.GetCooldown(a_level);
                    }
                    break;
                case Ability.EAbilityType.Hook:
                    if (GameModeManager.instance.inInfiniti)
                    {
                        cooldown = InfinitiModeStats.Instance.GetDataForKey(isLocalPlayer ? InfinitiModeStats.Row.Player : InfinitiModeStats.Row.AI).hookCooling;
                    }
                    else
                    {
                        cooldown = HookAbilityStats.Instance.GetCooldown(a_level);
                    }
                    break;
                case Ability.EAbilityType.JumpAttack:
                    if (GameModeManager.instance.inInfiniti)
                    {
                        cooldown = InfinitiModeStats.Instance.GetDataForKey(isLocalPlayer ? InfinitiModeStats.Row.Player : InfinitiModeStats.Row.AI).jumpCooling;
                    }
                    else
                    {
                        // JumpAttack and SpinAttack look up a_level - 1, so level 1 reads index 0
                        // in their tables.
                        cooldown = JumpAttackAbilityStats.Instance.GetCooldown(a_level - 1);
                    }
                    break;
                case Ability.EAbilityType.SpinAttack:
                    if (GameModeManager.instance.inInfiniti)
                    {
                        cooldown = InfinitiModeStats.Instance.GetDataForKey(isLocalPlayer ? InfinitiModeStats.Row.Player : InfinitiModeStats.Row.AI).spinCooling;
                    }
                    else
                    {
                        cooldown = SpinAttackAbilityStats.Instance.GetCooldown(a_level - 1);
                    }
                    break;
            }

            return cooldown;
        }
    }
}
