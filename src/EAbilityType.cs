namespace Warrior.Ability
{
    /// <summary>
    /// Abilities 1..6 follow NONE; None and NoTag name the same empty slot.
    /// </summary>
    public enum EAbilityType
    {
        NONE = 0,
        None = NONE,
        NoTag = NONE,
        Dash = 1,
        Fireball = 2,
        Hook = 3,
        Slam = 4,
        SpinAttack = 5,
        JumpAttack = 6,
    }
}
