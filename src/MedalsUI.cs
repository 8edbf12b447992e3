/*
 * Shows earned medals as a column that scrolls one slot at a time. Each head medal stays in view
 * for delayOnShowing (Stopped), then fades out while the rest move up over timeToScroll
 * (Scrolling). When the visible queue runs out, the waiting queue moves in (NoMedals). AddMedal
 * only records ids; LateUpdate turns that frame's ids into pooled or new SingleMedalUI rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class MedalsUI : MonoBehaviour
{
	private enum ScrollStates
	{
		NoMedals,
		Scrolling,
		Stopped
	}

	private Queue<SingleMedalUI> medalsToWait = new Queue<SingleMedalUI>();

	internal Queue<SingleMedalUI> medalsToDisplay = new Queue<SingleMedalUI>();

	private List<SingleMedalUI> unusedMedals = new List<SingleMedalUI>();

	private List<string> medalsToAddAfterFrame = new List<string>();

	[SerializeField]
	private GameObject medalUIPrefab;

	public RectTransform medalUIParent;

	public float positionOffsetPerMedal;

	private ScrollStates state;

	[SerializeField]
	private float delayOnShowing;

	[SerializeField]
	private float timeToScroll;

	public int medalsShownOnScreen;

	private float stateStartTime;

	public static MedalsUI instance;

	/// <summary>
	/// While scrolling, the outgoing medal is still queued, so it counts as one extra slot.
	/// </summary>
	public int maxMedals
	{
		get
		{
			if (state != ScrollStates.Scrolling)
			{
				return medalsShownOnScreen;
			}
			return medalsShownOnScreen + 1;
		}
	}

	private void Awake()
	{
		instance = this;
	}

	public void AddMedal(string a_medalId)
	{
		medalsToAddAfterFrame.Add(a_medalId);
	}

	private void AddMedalsInternal()
	{
		// Decided once for the whole batch: an empty or full visible queue takes the medals
		// directly, and a partly filled one sends them to wait; e.g. with 3 on screen and 2 queued
		// while stopped, they wait.
		bool showAtOnce = medalsToDisplay.Count == 0 || medalsToDisplay.Count >= maxMedals;
		for (int i = 0; i < medalsToAddAfterFrame.Count; i++)
		{
			SingleMedalUI singleMedalUI;
			if (unusedMedals.Count > 0)
			{
				singleMedalUI = unusedMedals[unusedMedals.Count - 1];
				unusedMedals.RemoveAt(unusedMedals.Count - 1);
			}
			else
			{
				singleMedalUI = Object.Instantiate(medalUIPrefab, medalUIParent).GetComponent<SingleMedalUI>();
			}
			if (showAtOnce)
			{
				medalsToDisplay.Enqueue(singleMedalUI);
				singleMedalUI.Populate(medalsToAddAfterFrame[i], wait: false, medalsToDisplay.Count - 1);
			}
			else
			{
				medalsToWait.Enqueue(singleMedalUI);
				singleMedalUI.Populate(medalsToAddAfterFrame[i], wait: true, medalsToWait.Count - 1);
			}
		}
		if (state == ScrollStates.NoMedals)
		{
			SetScrollState(ScrollStates.Stopped);
		}
	}

	private void SetScrollState(ScrollStates a_state)
	{
		ScrollStates scrollStates = state;
		// Leaving Scrolling retires the head: it is hidden and kept for reuse.
		if (scrollStates == ScrollStates.Scrolling)
		{
			SingleMedalUI singleMedalUI = medalsToDisplay.Dequeue();
			singleMedalUI.root.SetActive(value: false);
			unusedMedals.Add(singleMedalUI);
		}
		state = a_state;
		switch (state)
		{
		case ScrollStates.NoMedals:
		{
			if (medalsToWait.Count <= 0)
			{
				break;
			}
			// Waiting medals move over in order and are repopulated with their new visible index.
			while (medalsToWait.Count > 0)
			{
				SingleMedalUI singleMedalUI2 = medalsToWait.Dequeue();
				medalsToDisplay.Enqueue(singleMedalUI2);
				singleMedalUI2.Populate(singleMedalUI2.medalId, wait: false, medalsToDisplay.Count - 1);
			}
			SetScrollState(ScrollStates.Stopped);
			break;
		}
		case ScrollStates.Stopped:
		{
			SingleMedalUI singleMedalUI3 = medalsToDisplay.Peek();
			singleMedalUI3.name.gameObject.SetActive(value: true);
			singleMedalUI3.animator.SetBool("Pop", true);
			break;
		}
		}
		stateStartTime = Time.time;
	}

	private void Update()
	{
		float timeInState = Time.time - stateStartTime;
		switch (state)
		{
		case ScrollStates.Scrolling:
		{
			Queue<SingleMedalUI>.Enumerator enumerator = medalsToDisplay.GetEnumerator();
			for (int i = 0; i < medalsToDisplay.Count; i++)
			{
				enumerator.MoveNext();
				// t can pass 1 on the last frame before the switch, because the check below comes
				// after positioning.
				float t = timeInState / timeToScroll;
				enumerator.Current.SetPosition(i, t);
				// The head fades out while the medal at index medalsShownOnScreen, the one
				// entering view, fades in.
				if (i == 0)
				{
					enumerator.Current.cg.alpha = 1f - t;
				}
				else if (i == medalsShownOnScreen)
				{
					enumerator.Current.cg.alpha = t;
				}
			}
			if (timeInState > timeToScroll)
			{
				// With one medal or none left, the queue is empty once the head is retired, so the
				// waiting medals get their turn.
				SetScrollState((medalsToDisplay.Count <= 1) ? ScrollStates.NoMedals : ScrollStates.Stopped);
			}
			break;
		}
		case ScrollStates.Stopped:
		{
			if (timeInState > delayOnShowing)
			{
				SetScrollState(ScrollStates.Scrolling);
			}
			break;
		}
		}
	}

	private void LateUpdate()
	{
		if (medalsToAddAfterFrame.Count > 0)
		{
			AddMedalsInternal();
			medalsToAddAfterFrame.Clear();
		}
	}
}
