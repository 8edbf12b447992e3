/// <summary>
/// Zero-based twin of Warrior.Ability.EAbilityType, as stored in the abilityChoice prefs.
/// </summary>
public enum MetaAbilityType
{
    Dash = (int)Warrior.Ability.EAbilityType.Dash - 1,
    Fireball = (int)Warrior.Ability.EAbilityType.Fireball - 1,
    Hook = (int)Warrior.Ability.EAbilityType.Hook - 1,
    Slam = (int)Warrior.Ability.EAbilityType.Slam - 1,
    SpinAttack = (int)Warrior.Ability.EAbilityType.SpinAttack - 1,
    JumpAttack = (int)Warrior.Ability.EAbilityType.JumpAttack - 1,
}
