/*
 * Fills one medal slot in the medal list and moves it along the row. Populate sets up a slot for
 * live play, hidden past the visible limit, while EORPopulate fills it for the end-of-round screen
 * with the count earned this game. SetPosition places the root by list position minus animation
 * progress.
 */
using dalratra;
using UnityEngine;
using UnityEngine.UI;

public class SingleMedalUI : MonoBehaviour 
{
	public Image image;
	public Text name;
	public GameObject root;
	public Animator animator;
	public CanvasGroup cg;
	public Text amount;
	public CanvasGroup textCG;
	public GameObject pfx;
	
	internal string medalId;
	/// <summary>
	/// Holds the root's RectTransform, not this component's own transform.
	/// </summary>
	internal RectTransform transform;

	void Awake()
	{
		transform = root.GetComponent<RectTransform>();
	}

	public void Populate(string a_medalId, bool wait, int a_positionInList)
	{
		// The sprite and translated name are reloaded only when the medal id changes, so
		// repopulating the same medal skips the stats lookup.
		if(medalId != a_medalId)
		{
			medalId = a_medalId;
			MedalTypesStats.MedalTypesStat medalStats = MedalTypesStats.Instance.statsById[medalId];
			image.sprite = medalStats.Icon;
			name.text = GUIUtils.GetTermTranslation(string.Format("MEDAL_{0}", medalStats.MedalId));
		}
		root.SetActive(!wait);

		// Slots at or beyond MedalsUI's maxMedals are kept but fully transparent.
		if(a_positionInList >= MedalsUI.instance.maxMedals)
		{	
			cg.alpha = 0f;
		}
		else
		{
			cg.alpha = 1f;
		}
		SetPosition(a_positionInList, 0);
		name.gameObject.SetActive(false);
		animator.SetBool("Pop", false);

		amount.text = "";
	}

	public void EORPopulate(string a_medalId)
	{
		medalId = a_medalId;
		MedalTypesStats.MedalTypesStat medalStats = MedalTypesStats.Instance.statsById[medalId];
		image.sprite = medalStats.Icon;
		name.text = GUIUtils.GetTermTranslation(string.Format("MEDAL_{0}", medalStats.MedalId));
		root.SetActive(true);
		amount.text = "x" + MedalsManager.instance.medalsObtainedThisGame[a_medalId];
		cg.alpha = 0f;
		// Destroys the text CanvasGroup component, not its GameObject.
		GameObject.Destroy(textCG);
	}

	public void SetPosition(int a_positionInList, float progressToNextPosition)
	{
		// Moves left by positionOffsetPerMedal per slot; with offset 100, slot 2 and progress 0.25
		// the x position is -175.
		float progressInList = a_positionInList - progressToNextPosition;

		transform.anchoredPosition = new Vector2(
			-MedalsUI.instance.positionOffsetPerMedal * progressInList,
			0);
	}
}
