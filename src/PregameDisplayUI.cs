/*
 * Drives the pregame lobby screen. On Awake it builds one podium per configured slot, and every
 * frame it refreshes the countdown and the estimated player count. Once per second it orders the
 * spawned players with the local player first, fills podiums in that order and empties the rest.
 * Podiums report landings back through PlayLandPFX, which plays their effect and a camera shake
 * chosen by slot position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PregameDisplayUI : MonoBehaviour 
{
	[System.Serializable]
	public class PodiumWithUI
	{
		public GameObject waitingText;
		public Transform levelIconParent;
		public Transform podiumParent;
	}

	[System.Serializable]
	public class PodiumData
	{
		public Transform podiumParent;
		public Transform podiumPFXParent;
		public GameObject podiumPFX;
		public GameObject waitingText;
		public SpawnObjectOnCreate playerBlobSpawner;
		internal ArtContainer playerBlob;
		public Animator blobParentAnimator;
		public GameObject onLandPFX;
		public GameObject onSpawnPFX;
		public Transform levelIconParent;
		internal LevelIcon levelIcon;
	}

	public static PregameDisplayUI instance;

	[SerializeField] Text playerCount;
	[SerializeField] Text maxPlayerCount;
	[SerializeField] PodiumWithUI[] podiumsWithUI;
	[SerializeField] GameObject pregamePodiumPrefab;
	PregamePodium[] podiums;
	List<Controller> controllers = new List<Controller>();


	void Awake()
	{
		instance = this;

		InitPodiums();
	}

	void InitPodiums()
	{
		podiums = new PregamePodium[podiumsWithUI.Length];

		for(int i=0; i<podiums.Length; i++)
		{
			PodiumWithUI podiumWithUI = podiumsWithUI[i];
			// Slot index i is handed to the podium so that its landing callback later reaches
			// PlayLandPFX with the same index.
			PregamePodium pregamePodium = Instantiate(pregamePodiumPrefab, podiumWithUI.podiumParent).GetComponent<PregamePodium>();

			pregamePodium.Initialise(i, podiumWithUI.waitingText, podiumWithUI.levelIconParent);
			podiums[i] = pregamePodium;
		}
	}

	public void PlayLandPFX(int a_podiumIndex)
	{
		podiums[a_podiumIndex].PlayLandPFX();
		AudioController.Play("NPC_Slam");

		// Slot 0 gets the center shake, slots 1 and 2 the side shake, and slot 3 onward the outer
		// shake.
		if(a_podiumIndex == 0)
		{
			CameraShake.pregameInstance.StartCameraShake(StaticStrings.CameraShakes.pregameCenterPlayer);
		}
		else if(a_podiumIndex < 3)
		{
			CameraShake.pregameInstance.StartCameraShake(StaticStrings.CameraShakes.pregameSidePlayers);
		}
		else
		{
			CameraShake.pregameInstance.StartCameraShake(StaticStrings.CameraShakes.pregameOuterPlayers);
		}
	}
	
	public void SetShown(bool a_shown)
	{
		// The count is refreshed before activation so the first visible frame doesn't show stale
		// text.
		if(a_shown)
		{
			UpdatePlayerCountText();
		}

		gameObject.SetActive(a_shown);
	}

	public void UpdatePlayerCountText()
	{
		int maxPlayersInGame = PhotonNetworkManager.instance.MaxPlayer();
		maxPlayerCount.text = maxPlayersInGame.ToString();

		float timeElapsed = PhotonGameController.instance.GetDisplayTime();
		float totalTimeAllowedInPregame = dalratra.Singleton<DefaultVariables>.Instance.GetInt("PregameTime5v5");
		// The shown count is the larger of a time-based estimate and the real controller count.
		// For example, a setting of 30 and a display time of 12 give (int)(10*18/30)=6, so with 4
		// controllers the text reads 6.
		int precentPregameFinished = (int)(10 * (float)(totalTimeAllowedInPregame - timeElapsed) / totalTimeAllowedInPregame);

		// Falls back to 1 when the controller list hasn't been created yet.
		int controllerCount = (Controller.instances != null) ? Controller.instances.Count : 1;

		int estimatedPlayerCount = precentPregameFinished > controllerCount ? precentPregameFinished : controllerCount;

		playerCount.text = estimatedPlayerCount.ToString();
	}

	public void PregameAlmostEnded()
	{}

	public void Back()
	{
		HUDManager.instance.QuitToMenu();
	}


	float nextTimeToRefreshList;
	void Update()
	{
		if(PhotonGameController.instance == null)
			return;
		
		PregameDisplayInFront.instance.RefreshCountdownText();
		UpdatePlayerCountText();

		// Podium assignment is throttled to once per second.
		if(Time.time > nextTimeToRefreshList)
		{
			nextTimeToRefreshList = Time.time + 1;

			if(PlayerController.localInstance != null)
			{
				string teamAText = string.Empty;
				string teamBText = string.Empty;
				int localTeam = PlayerController.localInstance.team;

				for(int i=0; i<Controller.instances.Count; i++)
				{
					Controller c = Controller.instances[i];
					
					if(c.team == localTeam)
					{
						teamAText += c.playerNameString + "\n";
					}
					else
					{
						teamBText += c.playerNameString + "\n";
					}
				}

				controllers.Clear();

				// If the local player hasn't spawned, the list stays empty and every podium is set
				// empty.
				if(PlayerController.localInstance.hasSpawnedFirstPlayer)
				{
					controllers.Add(PlayerController.localInstance);

					for(int i=0; i<Controller.instances.Count; i++)
					{
						if(Controller.instances[i] == PlayerController.localInstance)
							continue;

						if(!Controller.instances[i].hasSpawnedFirstPlayer)
							continue;

						controllers.Add(Controller.instances[i]);
					}
				}

				for(int podiumIndex=0; podiumIndex<podiums.Length; podiumIndex++)
				{
					// Slots beyond the number of spawned players are emptied.
					if(podiumIndex >= controllers.Count)
					{
						podiums[podiumIndex].SetEmpty();
					}
					else
					{
						podiums[podiumIndex].SetFilled(controllers[podiumIndex]);
					}
				}
			}
		}
	}
}
