using UnityEngine;

namespace Warrior.Ability
{
    /// <summary>
    /// An ability that lives on its own object while it runs. AbilityComponent spawns it, and
    /// EndAbility hands control back to the component and removes the object.
    /// </summary>
    public abstract class Ability : MonoBehaviour
    {
        public abstract EAbilityType abilityType { get; }

        protected Controller playerController;
        AbilityComponent owner;
        bool ended;

        internal void Init(Controller a_controller, AbilityComponent a_owner)
        {
            playerController = a_controller;
            owner = a_owner;
        }

        /// <summary>
        /// The local player's buttons stay off while the ability runs; the ability turns them back
        /// on when it ends.
        /// </summary>
        internal virtual void AbilityActivated(bool a_abilityIsAimed)
        {
            if (playerController.isMe)
            {
                HUDManager.instance.SetButtonsEnabled(false);
            }
        }

        protected virtual void AbilityEnded()
        {
        }

        /// <summary>
        /// True when the ability ran its full course, false when it was cut short; only a full
        /// course starts the cooldown.
        /// </summary>
        public void EndAbility(bool a_completed)
        {
            if (ended)
            {
                return;
            }
            ended = true;
            AbilityEnded();
            owner.OnAbilityEnded(this, a_completed);
            Destroy(gameObject);
        }
    }
}
