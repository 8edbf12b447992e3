/*
 * Builds the rows that list a rune's stat changes. Each row shows a signed percentage and a stat
 * name, coloured by sign. AddListOfRuneSkillDescriptions clears the parent and adds one row for
 * each multiplier that is not 1, passing the multiplier minus 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class RuneSkillDescription : MonoBehaviour
{
	[SerializeField] private Text percentText;
	[SerializeField] private Text descriptionText;
    [SerializeField] private Text titleText;

	[SerializeField] private Color positiveColour;
	[SerializeField] private Color negativeColour;

	public void Populate(float a_changeAmount, string a_changeTypeDescription)
	{
		// Zero would count as negative, but the list builder skips multipliers of exactly 1, so it
		// never passes 0.
		bool isPositive = a_changeAmount > 0;

		// The "0.#%" format scales by 100 and keeps at most one decimal. For example, 1.25 gives
		// 0.25 and shows "+25%", while 0.875 gives -0.125 and shows "-12.5%".
		percentText.text = (isPositive ? "+" : "-") + Mathf.Abs(a_changeAmount).ToString("0.#%");

		descriptionText.text = a_changeTypeDescription;

        // The title text is optional; the Unity object check skips it when it is unassigned.
        if (titleText)
        {
            titleText.text = a_changeTypeDescription;
        }

        Color colour = isPositive ? positiveColour : negativeColour;

		descriptionText.color = colour;
		percentText.color = colour;
	}

	public static void AddListOfRuneSkillDescriptions(GameObject a_skillDescriptionPrefab, Transform a_spawnParent, float a_damageMult, float a_healthMult, float a_moveSpeedMult, float a_attackSpeedMult, float a_magnetMult)
	{
        for(int i = 0; i < a_spawnParent.childCount; i++)
        {
            Destroy(a_spawnParent.GetChild(i).gameObject);
        }

		// Multipliers are compared exactly, so a value only close to 1 still gets a row.
		if (a_damageMult != 1)
		{
			Instantiate(a_skillDescriptionPrefab, a_spawnParent).GetComponent<RuneSkillDescription>().Populate(a_damageMult - 1, "damage");
		}

		if (a_healthMult != 1)
		{
			Instantiate(a_skillDescriptionPrefab, a_spawnParent).GetComponent<RuneSkillDescription>().Populate(a_healthMult - 1, "health");
		}

		if (a_moveSpeedMult != 1)
		{
			Instantiate(a_skillDescriptionPrefab, a_spawnParent).GetComponent<RuneSkillDescription>().Populate(a_moveSpeedMult - 1, "move speed");
		}

		if (a_attackSpeedMult != 1)
		{
			Instantiate(a_skillDescriptionPrefab, a_spawnParent).GetComponent<RuneSkillDescription>().Populate(a_attackSpeedMult - 1, "attack speed");
		}

		if (a_magnetMult != 1)
		{
			Instantiate(a_skillDescriptionPrefab, a_spawnParent).GetComponent<RuneSkillDescription>().Populate(a_magnetMult - 1, "magnet strength");
		}
	}
}
