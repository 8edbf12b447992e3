/*
 * Chooses which gameplay buttons escape their parent CanvasGroup through ignoreParentGroups; the
 * ability and attack buttons also accept input while HUD buttons are disabled if their own group
 * has it set. SetAbilityButtonState(true) exempts only the attack button, false exempts the two
 * ability buttons and the stick, and ResetAbilityButtonState exempts only the pickup button.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayButtonsPanel : MonoBehaviour
{
	[SerializeField] private CanvasGroup m_abilityButton1;
	[SerializeField] private CanvasGroup m_abilityButton2;
	[SerializeField] private CanvasGroup m_attackButton;
	[SerializeField] private CanvasGroup m_PeckUpButton;
	[SerializeField] private CanvasGroup m_abilityAndPickup_VirtualStick;

	public void SetAbilityButtonState(bool _isAttack)
	{
		m_attackButton.ignoreParentGroups = _isAttack;
		m_abilityButton1.ignoreParentGroups = !_isAttack;
		m_abilityButton2.ignoreParentGroups = !_isAttack;
		m_abilityAndPickup_VirtualStick.ignoreParentGroups = !_isAttack;
		m_PeckUpButton.ignoreParentGroups = false;
	}

	public void ResetAbilityButtonState()
	{
		m_attackButton.ignoreParentGroups = false;
		m_abilityButton1.ignoreParentGroups = false;
		m_abilityButton2.ignoreParentGroups = false;
		m_abilityAndPickup_VirtualStick.ignoreParentGroups = false;
		m_PeckUpButton.ignoreParentGroups = true;
	}
}
