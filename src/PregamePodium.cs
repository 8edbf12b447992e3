/*
 * One pregame podium slot that switches between an empty look and a filled look showing a player's
 * blob, podium and level icon. Initialise must run first: it wires the index, the waiting text and
 * the icon parent, spawns the blob, and hides the spawner and effects. PregameDisplayUI calls
 * SetEmpty and SetFilled every second, and each returns early when nothing needs changing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PregamePodium : MonoBehaviour
{
	[SerializeField] Transform podiumParent;
	[SerializeField] SpawnObjectOnCreate playerBlobSpawner;
	[SerializeField] Animator blobParentAnimator;
	[SerializeField] GameObject onLandPFX;
	[SerializeField] GameObject onSpawnPFX;
	[SerializeField] PregameBlobAnimationReceiver animationReceiver;
	GameObject waitingText;
	Transform levelIconParent;
	ArtContainer playerBlob;
	LevelIcon levelIcon;


	public void Initialise(int a_index, GameObject a_waitingText, Transform a_levelIconParent)
	{
		animationReceiver.podiumIndex = a_index;
		waitingText = a_waitingText;
		levelIconParent = a_levelIconParent;

		// The blob is spawned now so that SetEmpty and SetFilled can use playerBlob while the
		// spawner stays hidden.
		playerBlob = playerBlobSpawner.GetSpawnedObjectOrSpawnIfNotYetSpawned().GetComponent<ArtContainer>();
		onLandPFX.SetActive(false);
		onSpawnPFX.SetActive(false);
		playerBlobSpawner.gameObject.SetActive(false);
	}

	public void PlayLandPFX()
	{
		// Toggling off and then on restarts the effect even if it is still active from a previous
		// landing.
		onLandPFX.SetActive(false);
		onLandPFX.SetActive(true);
	}

	public void SetEmpty()
	{
		// An inactive blob means the slot is already empty, so repeat calls do no work.
		if(!playerBlob.gameObject.activeSelf)
			return;

		playerBlob.gameObject.SetActive(false);
		playerBlobSpawner.gameObject.SetActive(false);

		Helpers.RemoveAllChildren(podiumParent);
		GameObject emptyPodiumPrefab = Instantiate(Global.settings.emptyPodium, podiumParent);
		Helpers.SetLayerRecursively(emptyPodiumPrefab, podiumParent.gameObject.layer, true);

		waitingText.SetActive(true);

		Helpers.RemoveAllChildren(levelIconParent);
	}

	public void SetFilled(Controller a_player)
	{
		// Skips the rebuild when the icon already shows this player's name, so the once-per-second
		// refresh doesn't respawn the same player.
		if(levelIcon && levelIcon.nameText.text == a_player.playerNameString)
			return;

		playerBlobSpawner.gameObject.SetActive(true);
		waitingText.SetActive(false);

		// Equip values index the global settings arrays directly, so an out-of-range value throws.
		playerBlob.EquipItems(Global.settings.weaponsSingleHanded[a_player.equip.weapon],
							  Global.settings.hats[a_player.equip.hat],
							  Global.settings.faces[a_player.equip.face],
							  Global.settings.tails[a_player.equip.tail]);

		UnlockableColour unlockableColour = Global.settings.colours[a_player.equip.colour];
		playerBlob.SwapMaterial(unlockableColour.innerMaterial, unlockableColour.outerMaterial);
		playerBlob.gameObject.SetActive(true);

		Helpers.RemoveAllChildren(podiumParent);
		Helpers.SetLayerRecursively(Instantiate(Global.settings.podiums[a_player.equip.podium].prefab, podiumParent), podiumParent.gameObject.layer, true);

		onSpawnPFX.SetActive(false);
		onSpawnPFX.SetActive(true);

		blobParentAnimator.SetTrigger("Spawn");


		// Level Icon
		int eloRating = a_player.eloRating;

		if(a_player.isBot)
		{
			BotController botController = a_player as BotController;
			BotControllerStats.SingleDifficultyBotControllerStats botStats = botController.stats;

			// Random.Range with int arguments excludes the max, so the +1 makes the offset
			// symmetric. A variance of 50 gives -50 to 50, and the result is clamped at 0 below.
			eloRating += Random.Range(-botStats.eloCosmeticVariance, botStats.eloCosmeticVariance + 1);

			if(eloRating < 0)
				eloRating = 0;
		}

		Helpers.RemoveAllChildren(levelIconParent);

		// Ranked games build a rank icon from elo and ranked games played; otherwise a plain icon
		// shows only the profile level and name.
		if(GameModeManager.instance.ranked)
		{
			int rankedGamesPlayed = a_player.rankedGamesPlayed;
			LevelIconStats.LevelIcon levelIconStats = dalratra.Singleton<LevelIconStats>.Instance.GetLevelIconStatsForElo(eloRating, rankedGamesPlayed);
			GameObject levelIconPrefab = Instantiate(Global.GetRankIcon(LevelIconTypes.REGULAR, rankedGamesPlayed), levelIconParent.position, levelIconParent.rotation, levelIconParent);
			levelIcon = levelIconPrefab.GetComponent<LevelIcon>();
			levelIcon.Populate(levelIconStats, a_player.profileLevel, a_player.playerNameString, 0, 0, 0, 0);
		}
		else
		{
			GameObject levelIconPrefab = Instantiate(Global.settings.noRanklevelIconPrefab, levelIconParent.position, levelIconParent.rotation, levelIconParent);
			levelIcon = levelIconPrefab.GetComponent<LevelIcon>();
			levelIcon.Populate(a_player.profileLevel, a_player.playerNameString, 0, 0);
		}
	}
}
