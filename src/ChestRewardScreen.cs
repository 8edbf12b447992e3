/*
 * Runs the chest-opening screen. It shows a carousel of chest rarities made from 2D sprites, plus
 * one 3D loot box for the selected rarity, and a state machine that spends a chest, plays the
 * opening, shows reward cards and then offers the next chest or a close button. Enabling the
 * screen picks a rarity from the inventory counts, and scrolling the carousel swaps the rarity,
 * re-skins the 3D chest and sets up the purchase button. SetState runs each state's entry actions,
 * while Update animates the carousel and moves the timed states on. Spending goes through the
 * inventory's UseChest: success fills the reward slots and advances, and failure shows a popup and
 * returns to ChestAppear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Linq;
using UnityEngine.UI;

using dalratra;

/// <summary>
/// Awake publishes the component through the static instance field, so other code reaches the
/// screen without a scene lookup.
/// </summary>
public class ChestRewardScreen : MonoBehaviour
{

    /// <summary>
    /// Sets the length of the rewards and rewardCards arrays. The slot counter in
    /// OnChestOpenSuccessful wraps after index 2, which matches this value of 3.
    /// </summary>
    public const int NUM_REWARDS_FROM_CHEST = 3;

    [Header("Chest")]
    [SerializeField] private GameObject chestPrefab;
    [SerializeField] Transform chestParentContainer;

    [Header("UI")]
    [SerializeField] private Button backButton;

    /// <summary>
    /// Shown only while the centred rarity has no chests; Update toggles these every frame during
    /// ChestAppear.
    /// </summary>
    [SerializeField] private GameObject[] noChestsHierarchy;

    /// <summary>
    /// Active from ChestAppear until ShowingPrize, which swaps it for postOpenHierarchy.
    /// </summary>
    [SerializeField] private GameObject preOpenHierarchy;
    /// <summary>
    /// Turned on when the prize is shown and off again by ResetFromChestAppear.
    /// </summary>
    [SerializeField] private GameObject postOpenHierarchy;

    /// <summary>
    /// Holds the buttons used before opening; hidden as soon as the Opening state starts.
    /// </summary>
    [SerializeField] private GameObject preOpenButtonContainer;
    /// <summary>
    /// Hidden while the prize is shown and revealed in NextChestOrClaimPrompt, where either the
    /// next-chest or okay button inside it is chosen.
    /// </summary>
    [SerializeField] private GameObject postOpenButtonContainer;

    [SerializeField] private Button openChestButton;
    [SerializeField] private CanvasGroup openChestCanvasGroup;
    /// <summary>
    /// Its chest type, product id and currency are rewritten by ChangeChestType whenever the
    /// selected rarity changes.
    /// </summary>
    [SerializeField] private PurchaseChestButton buyChestButton;
    /// <summary>
    /// Active only when the spent rarity still has chests left and the chest was not opened through
    /// OuHuangChest.
    /// </summary>
    [SerializeField] private GameObject nextChestButton;
    [SerializeField] private GameObject okayButton;

    /// <summary>
    /// Plays "On" when a chest appears and "Off" once the opening begins.
    /// </summary>
    [SerializeField] private Animator chestQuantityLayout;

    /// <summary>
    /// Emission is enabled on ChestAppear and disabled on CalculateRewards; Update separately hides
    /// the whole objects when the centre rarity is empty.
    /// </summary>
    [SerializeField] ParticleSystem[] chestGlowPFX;

    [SerializeField] private float backgroundLinesFadeTime;
    [SerializeField] private float backgroundLinesFadeAmount;


    /// <summary>
    /// Active only while the player is in the chest-claim tutorial state; the list after it gets
    /// the opposite setting, both applied in OnEnable.
    /// </summary>
    [SerializeField] private GameObject[] tutorialObjectsToEnable;
    [SerializeField] private GameObject[] tutorialObjectsToDisable;

    /// <summary>
    /// Re-enabled on every ChestAppear and disabled when the chest reaches the Open state.
    /// </summary>
    [SerializeField] private GameObject[] pfxToDisableOnChestDisappear;

    /// <summary>
    /// This one and noChestButton are mutually exclusive; Update shows one or the other each frame
    /// from the centre rarity's count.
    /// </summary>
    [SerializeField] private GameObject hasChestButton;
    [SerializeField] private GameObject noChestButton;

    [Header("Carousel")]

    [SerializeField] private Sprite commonNoChestSprite;
    /// <summary>
    /// Each rarity has a "no chest" sprite, used when its count is zero, and a normal sprite from
    /// the group below, used when the count is above zero.
    /// </summary>
    [SerializeField] private Sprite rareNoChestSprite;
    [SerializeField] private Sprite epicNoChestSprite;
    [SerializeField] private Sprite legendaryNoChestSprite;

    [SerializeField] private Sprite commonChestSprite;
    [SerializeField] private Sprite rareChestSprite;
    [SerializeField] private Sprite epicChestSprite;
    [SerializeField] private Sprite legendaryChestSprite;

    /// <summary>
    /// Left, centre and right show the three visible rarities; the buffer image grows in on the far
    /// side during a scroll to fill the slot that empties.
    /// </summary>
    [SerializeField] private Image leftChestImage;
    [SerializeField] private Image centerChestImage;
    [SerializeField] private Image rightChestImage;
    [SerializeField] private Image bufferImage;

    /// <summary>
    /// Awake records the resting position and scale of the three visible transforms, and every
    /// scroll interpolates between those stored values.
    /// </summary>
    [SerializeField] private RectTransform leftChestTransform;
    [SerializeField] private RectTransform centerChestTransform;
    [SerializeField] private RectTransform rightChestTransform;
    [SerializeField] private RectTransform bufferChestTransform;

    /// <summary>
    /// Both scale curves are evaluated with a 0 to 1 progress value; the disappear curve shrinks a
    /// side chest and the appear curve grows one back.
    /// </summary>
    [SerializeField] private AnimationCurve disappearChestCurve;
    [SerializeField] private AnimationCurve appearChestCurve;
    /// <summary>
    /// Maps scroll progress to the fraction of the way each image has moved between neighbouring
    /// carousel slots.
    /// </summary>
    [SerializeField] private AnimationCurve moveAnimationCurve;

    /// <summary>
    /// Seconds for one carousel scroll; Update clamps scrollProgress to this value and ends the
    /// scroll when it is reached.
    /// </summary>
    [SerializeField] private float transitionDuration;
    /// <summary>
    /// Seconds over which the side chests shrink away when a chest is spent from ChestAppear.
    /// </summary>
    [SerializeField] private float removeCarouselChestsOnOpeningChestDuration;
    /// <summary>
    /// Seconds over which the side chests grow back when the screen returns to ChestAppear.
    /// </summary>
    [SerializeField] private float reAddCarouselChestsAfterChestOpenDuration;

    /// <summary>
    /// Turned on when a scroll settles on a rarity that has chests, and turned off on enable and
    /// when a chest is spent.
    /// </summary>
    [SerializeField] GameObject[] scrollFinishedPFX;

    /// <summary>
    /// Each carousel animator receives a "HasChests" bool from UpdateSideChestSprites.
    /// </summary>
    [SerializeField] Animator leftChestAnimator;
    [SerializeField] Animator centerChestAnimator;
    [SerializeField] Animator rightChestAnimator;
    [SerializeField] Animator bufferChestAnimator;

    /// <summary>
    /// Count labels for the carousel slots, written by ChangeChestType, CurrencyAmountChanged and
    /// UpdateNotifications.
    /// </summary>
    [SerializeField] Text leftChestAmountText;
    [SerializeField] Text centerChestAmountText;
    [SerializeField] Text rightChestAmountText;
    [SerializeField] Text bufferChestAmountText;

    /// <summary>
    /// Badges that UpdateNotifications shows only when the matching rarity's count is above zero;
    /// all four are hidden outside ChestAppear.
    /// </summary>
    [SerializeField] GameObject leftChestNotification;
    [SerializeField] GameObject centerChestNotification;
    [SerializeField] GameObject rightChestNotification;
    [SerializeField] GameObject bufferChestNotification;


    /// <summary>
    /// Fade the side slot that leaves the carousel during a scroll; ResetCarouselPositions sets
    /// them back to fully opaque.
    /// </summary>
    [SerializeField] private CanvasGroup leftCanvasGroup;
    [SerializeField] private CanvasGroup rightCanvasGroup;

    [Header("Rarity")]

    [SerializeField] GameObject[] commonHierarchy;
    /// <summary>
    /// Each rarity has a plain list, active whenever that rarity is selected, and an
    /// "OnlyIfHasChests" list that also needs a count above zero and no scroll in progress.
    /// </summary>
    [SerializeField] GameObject[] commonHierarchyOnlyIfHasChests;
    /// <summary>
    /// Chest and key materials are handed to the loot box's SwapMaterials to re-skin the one 3D
    /// chest for the selected rarity.
    /// </summary>
    [SerializeField] Material commonChestMaterial;
    [SerializeField] Material commonKeyMaterial;

    [SerializeField] GameObject[] rareHierarchy;
    [SerializeField] GameObject[] rareHierarchyOnlyIfHasChests;
    [SerializeField] Material rareChestMaterial;
    [SerializeField] Material rareKeyMaterial;

    [SerializeField] GameObject[] epicHierarchy;
    [SerializeField] GameObject[] epicHierarchyOnlyIfHasChests;
    [SerializeField] Material epicChestMaterial;
    [SerializeField] Material epicKeyMaterial;

    [SerializeField] GameObject[] legendaryHierarchy;
    [SerializeField] GameObject[] legendaryHierarchyOnlyIfHasChests;
    [SerializeField] Material legendaryChestMaterial;
    [SerializeField] Material legendaryKeyMaterial;

    /// <summary>
    /// Applied by OuHuangChest and replaced by the selected rarity's materials once that chest
    /// reaches NextChestOrClaimPrompt.
    /// </summary>
    [SerializeField] Material ouHuangChestMaterial;
    [SerializeField] Material ouHuangKeyMaterial;

    /// <summary>
    /// Names of the state and triggers on the loot box animator; the intro state is replayed each
    /// time a chest appears.
    /// </summary>
    [SerializeField] private string animIntroName = "FX_LootBox_Intro";
    [SerializeField] private string animOpenTrigger = "Open";
    [SerializeField] private string animDisappearTrigger = "Disappear";
    [SerializeField] private string anim2DTo3DTrigger = "SwitchTo3D";

    [Header("Rewards")]
    
    public Camera camera3D;

    /// <summary>
    /// Forwards to the spawned loot box, so it can only be used after SpawnLootBox has run in
    /// Awake.
    /// </summary>
    Animator chestAnimator { get { return lootBoxScript.lootBoxAnimator; } }

    /// <summary>
    /// One slot per reward card, filled by OnChestOpenSuccessful and read by the ShowingPrize state
    /// at matching indices.
    /// </summary>
    private Reward[] rewards = new Reward[NUM_REWARDS_FROM_CHEST];
    [SerializeField] Transform rewardCardParentContainer;
    [SerializeField] GameObject rewardCardPrefab;
    /// <summary>
    /// Filled once by SpawnRewardCards; cards are hidden again whenever the screen resets for a new
    /// chest.
    /// </summary>
    private ChestRewardCard[] rewardCards = new ChestRewardCard[NUM_REWARDS_FROM_CHEST];

    /// <summary>
    /// Negative means no shrink is running; Update animates it only while it is strictly between 0
    /// and the shrink duration, so setting 0.01 starts a run.
    /// </summary>
    private float shrinkChestsProgress = -1;
    /// <summary>
    /// These defaults are overwritten in Awake with values from DefaultVariables.
    /// </summary>
    private float rewardsShowingDuration      = 0.5f;
    private float prizeDisplayDuration        = 2.0f;
    private float disappearAnimDuration       = 0.5f;
    private float nextChestFallInDuration     = 1.0f;
    private float zoomedInOrthoSize           = 2.5f;
    private float legendaryLockInputDuration  = 1.0f;


    private DebugLogging logger = new DebugLogging(DebugLogging.DebugTypes.None);
    /// <summary>
    /// Its object is deactivated on enable and reactivated by nothing here except outside callers;
    /// ObtainedScreenDelegate deactivates it too.
    /// </summary>
    public SpawnObjectOnCreate spawnObjectOnCreate;
    
    private LootBox lootBoxScript;

    /// <summary>
    /// Relies on the declaration order of States: adding one to the current state gives the next
    /// stage, so reordering the enum changes the flow.
    /// </summary>
    public void AdvanceState()
    {
        SetState(state + 1);
    }

    /// <summary>
    /// Entering Finished immediately resets to ChestAppear, so this acts as "close the result and
    /// show the carousel again".
    /// </summary>
    public void SetFinishState()
    {
        SetState(States.Finished);
    }

    public void ResetState()
    {
        SetState(States.ChestAppear);
    }

    /// <summary>
    /// True only in the tutorial state where the game has been played but the chest has not been
    /// claimed yet.
    /// </summary>
    bool InChestTutorial()
    {
        return PlayerProfile.GetIsInTutorialState(PlayerProfile.TutorialStates.HasPlayedTutorialButNotClaimedChest);
    }

    /// <summary>
    /// Set by OuHuangChest for one opening, which makes CalculateRewards spend a Free chest;
    /// cleared when the state machine reaches Finished.
    /// </summary>
    public bool isOuhuangChest = false;

    /// <summary>
    /// Swaps the 2D centre sprite for the 3D chest in its special materials and advances one state.
    /// Called in ChestAppear, that moves to CalculateRewards, which spends a Free chest because the
    /// flag is set first.
    /// </summary>
    public void OuHuangChest()
    {
        isOuhuangChest = true;
        centerChestImage.gameObject.SetActive(false);
        chestParentContainer.gameObject.SetActive(true);
        lootBoxScript.SwapMaterials(ouHuangChestMaterial, ouHuangKeyMaterial);
        SetState(state + 1);
    }

    ChestTypes chestType;

    /// <summary>
    /// Integer step down with wraparound: an enum value of 2 gives 1, while a value of 1 or lower
    /// gives Legendary.
    /// </summary>
    ChestTypes previousChestType
    {
        get
        {
            if((int)chestType - 1 <= 0)
            {
                return ChestTypes.Legendary;
            }
            else
            {
                return chestType - 1;
            }
        }
    }

    /// <summary>
    /// Integer step up: any value that stays at or below Legendary's value is returned as value
    /// plus one, and stepping past Legendary returns Rare.
    /// </summary>
    ChestTypes nextChestType
    {
        get
        {
            if ((int)chestType + 1 <= (int)ChestTypes.Legendary)
            {
                return chestType + 1;
            }
            else
            {
                return ChestTypes.Rare;
            }
        }
    }

    /// <summary>
    /// How many of the three reward slots ShowingPrize shows; the value 1 shows only slot 0 in the
    /// middle position.
    /// </summary>
    public static int NUM_CONSUME = 1;

    // states 
    enum States
    {
        /// <summary>
        /// The order here is the order AdvanceState walks through; NextChestFallingIn jumps back to
        /// CalculateRewards rather than advancing.
        /// </summary>
        ChestAppear,
        CalculateRewards,
        Idle,
        Opening,
        Open,
        ShowingPrize,
        ChestDisappear,
        NextChestOrClaimPrompt,
        NextChestFallingIn,
        Finished
    }

    /// <summary>
    /// Left and Right are the directions the carousel images slide; NotScrolling is the only state
    /// in which SetState accepts changes.
    /// </summary>
    public enum ScrollStates
    {
        NotScrolling,
        Left,
        Right,
    }

    States state;
    /// <summary>
    /// While this is not NotScrolling, SetState ignores every request and SetScrollState refuses to
    /// start another scroll.
    /// </summary>
    internal ScrollStates scrollState;

    /// <summary>
    /// Time.time at the last SetState, used by Update to time the Open, ShowingPrize,
    /// ChestDisappear and NextChestFallingIn states.
    /// </summary>
    float stateStartTime;

    float probMatchRunes;
    float probMatchSkins;
    float probMatchItems;
    float probMatchPowerBlobs;

    /// <summary>
    /// The camera size captured in Awake; the prize zoom lerps away from it and
    /// ResetFromChestAppear restores it.
    /// </summary>
    float cameraStartingOrthoSize;

    Animator buyChestButtonAnimator;
    Animator openChestButtonAnimator;
    Animator backButtonAnimator;

    /// <summary>
    /// Resting layout of the three carousel slots, captured once in Awake and used as lerp
    /// endpoints and reset values.
    /// </summary>
    private Vector2 leftPosition;
    private Vector2 centerPosition;
    private Vector2 rightPosition;

    private float leftScale;
    private float centerScale;
    private float rightScale;

    private float leftAlpha;
    private float centerAlpha;
    private float rightAlpha;

    /// <summary>
    /// Seconds into the current scroll; it also counts up while idle in ChestAppear but stays
    /// clamped at transitionDuration.
    /// </summary>
    private float scrollProgress;

    public static ChestRewardScreen instance;

    /// <summary>
    /// Spawns the 3D chest and the reward cards first, so the loot box and its animator exist
    /// before OnEnable and SetState use them.
    /// </summary>
    private void Awake()
    {
        instance = this;

        // Loads tuned timings and the zoom size from DefaultVariables, replacing the field
        // defaults.
        rewardsShowingDuration      = DefaultVariables.Instance.GetFloat("ChestScreenRewardsShowDuration");
        prizeDisplayDuration        = DefaultVariables.Instance.GetFloat("ChestScreenPrizeDisplayDuration");
        disappearAnimDuration       = DefaultVariables.Instance.GetFloat("ChestScreenDisappearAnimDuration");
        nextChestFallInDuration     = DefaultVariables.Instance.GetFloat("ChestScreenNextChestFallInDuration");
        zoomedInOrthoSize           = DefaultVariables.Instance.GetFloat("ChestScreenZoomedInOrthoSize");
        legendaryLockInputDuration  = DefaultVariables.Instance.GetFloat("ChestScreenLegendaryLockInputDuration");

        SpawnLootBox();
        SpawnRewardCards();
        
        // Captured before any prize zoom changes the camera, so later resets return to the scene's
        // starting size.
        cameraStartingOrthoSize = camera3D.orthographicSize;

        buyChestButtonAnimator = buyChestButton.GetComponent<Animator>();
        openChestButtonAnimator = openChestButton.animator;
        backButtonAnimator = backButton.animator;

        // Captures the carousel layout as authored in the scene; scale is taken from x only and
        // applied uniformly to all three axes later.
        leftPosition = leftChestTransform.anchoredPosition;
        centerPosition = centerChestTransform.anchoredPosition;
        rightPosition = rightChestTransform.anchoredPosition;

        leftScale = leftChestTransform.localScale.x;
        centerScale = centerChestTransform.localScale.x;
        rightScale = rightChestTransform.localScale.x;

        leftAlpha = leftChestImage.color.a;
        centerAlpha = centerChestImage.color.a;
        rightAlpha = rightChestImage.color.a;

        // The buffer slot stays at zero scale until a scroll grows it in.
        bufferChestTransform.localScale = Helpers.Vec3Zero;
    }

    void Start()
    {
        // Subscribed in Start and removed in OnDestroy, so the screen reacts to inventory changes
        // for its whole lifetime even while disabled.
        SaveGameBase<SaveGameInventory>.Instance.CurrencyChangedDelegate += CurrencyAmountChanged;
    }

    void OnDestroy()
    {
        SaveGameBase<SaveGameInventory>.Instance.CurrencyChangedDelegate -= CurrencyAmountChanged;
    }

    /// <summary>
    /// Reacts only when the changed currency is the chest type now selected. It then refreshes the
    /// centre sprite, count, badges and side sprites from the live inventory rather than from
    /// newAmount.
    /// </summary>
    void CurrencyAmountChanged(CurrencyTypes type, int newAmount)
    {
        CurrencyTypes typeCurrentChest;
        
        switch(chestType)
        {
            case ChestTypes.Common:
            typeCurrentChest = CurrencyTypes.CommonChests;
            break;
            case ChestTypes.Rare:
            typeCurrentChest = CurrencyTypes.RareChests;
            break;
            case ChestTypes.Epic:
            typeCurrentChest = CurrencyTypes.EpicChests;
            break;
            case ChestTypes.Legendary:
            typeCurrentChest = CurrencyTypes.LegendaryChests;
            break;
            default:
            // Any selected chest type outside the four rarities makes every currency change throw
            // here.
            throw new UnityException("Unhandled chest type!");
        }

        if(type == typeCurrentChest)
        {
            // Does nothing unless the state is ChestAppear.
            UpdateCurrentOnlyIfHasChestsVisibility();

            int chestAmount = 0;

            switch(chestType)
            {
                case ChestTypes.Common:
                chestAmount = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.CommonChests);
                // A count of 0 picks the "no chest" sprite; any other count picks the normal one.
                centerChestImage.sprite = (chestAmount != 0) ? commonChestSprite : commonNoChestSprite;
                break;
                case ChestTypes.Rare:
                chestAmount = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.RareChests);
                centerChestImage.sprite = (chestAmount != 0) ? rareChestSprite : rareNoChestSprite;
                break;
                case ChestTypes.Epic:
                chestAmount = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.EpicChests);
                centerChestImage.sprite = (chestAmount != 0) ? epicChestSprite : epicNoChestSprite;
                break;
                case ChestTypes.Legendary:
                chestAmount = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.LegendaryChests);
                centerChestImage.sprite = (chestAmount != 0) ? legendaryChestSprite : legendaryNoChestSprite;
                break;
            }

            centerChestAmountText.text = chestAmount.ToString();

            UpdateNotifications();

            UpdateSideChestSprites();

            // A count of exactly 1 during ChestAppear means the rarity went from empty to having a
            // chest, so the 3D chest's intro is replayed.
            if(chestAmount == 1 && state == States.ChestAppear)
            {
                StartCoroutine(DelayedPlayIntroAnim());
            }
        }
    }

    /// <summary>
    /// Waits one frame before playing the intro, giving the chest's container a frame to activate
    /// after the count change.
    /// </summary>
    private IEnumerator DelayedPlayIntroAnim()
    {
        yield return null;
        chestAnimator.Play(animIntroName);
    }

    /// <summary>
    /// Refreshes only the selected rarity's "OnlyIfHasChests" list, and only in ChestAppear, so
    /// opened or opening chests keep their current effects.
    /// </summary>
    private void UpdateCurrentOnlyIfHasChestsVisibility()
    {

        // only obe if intro anim
        if(state != States.ChestAppear)
        {
            return;
        }

        switch (chestType)
        {
            case ChestTypes.Common:
            for (int i = 0; i < commonHierarchyOnlyIfHasChests.Length; i++)
            {
                commonHierarchyOnlyIfHasChests[i].SetActive(chestType == ChestTypes.Common && scrollState == ScrollStates.NotScrolling && SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.CommonChests) > 0);
            }
            break;

            case ChestTypes.Rare:
            for (int i = 0; i < rareHierarchyOnlyIfHasChests.Length; i++)
            {
                rareHierarchyOnlyIfHasChests[i].SetActive(chestType == ChestTypes.Rare && scrollState == ScrollStates.NotScrolling && SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.RareChests) > 0);
            }
            break;

            case ChestTypes.Epic:
            for (int i = 0; i < epicHierarchyOnlyIfHasChests.Length; i++)
            {
                epicHierarchyOnlyIfHasChests[i].SetActive(chestType == ChestTypes.Epic && scrollState == ScrollStates.NotScrolling && SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.EpicChests) > 0);
            }
            break;

            case ChestTypes.Legendary:
            for (int i = 0; i < legendaryHierarchyOnlyIfHasChests.Length; i++)
            {
                legendaryHierarchyOnlyIfHasChests[i].SetActive(chestType == ChestTypes.Legendary && scrollState == ScrollStates.NotScrolling && SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.LegendaryChests) > 0);
            }
            break;
        }
    }

    /// <summary>
    /// Instantiates the 3D chest under its container and requires a LootBox component on it,
    /// throwing with the prefab name otherwise.
    /// </summary>
    void SpawnLootBox()
    {
        GameObject newChestObj = GameObject.Instantiate(chestPrefab, chestParentContainer);
        lootBoxScript = newChestObj.GetComponent<LootBox>();
        
        if(lootBoxScript == null)
        {
            throw new UnityException("Could not find LootBox component on '" + chestPrefab.name + "'");
        }

        // we linked this earlier but this chest was spawned later 
        AnimationEventRelay.LinkChildAnimRelays(gameObject);
        // In the tutorial, the intro is restarted from its first frame one frame after spawning.
        if (InChestTutorial())
        {
            StartCoroutine(DelayedLootBoxRestartAnim());
        }
    }

    /// <summary>
    /// Plays the intro on layer 0 at normalized time 0 so it starts from the beginning instead of
    /// resuming.
    /// </summary>
    private IEnumerator DelayedLootBoxRestartAnim()
    {
        yield return null;
        chestAnimator.Play(animIntroName, 0, 0.0f);
    }

    /// <summary>
    /// Creates one hidden card per reward slot under the card container and throws if the prefab
    /// lacks ChestRewardCard.
    /// </summary>
    void SpawnRewardCards()
    {
        for (int i = 0; i < rewardCards.Length; i++)
        {
            GameObject newCard = GameObject.Instantiate(rewardCardPrefab, rewardCardParentContainer);
            rewardCards[i] = newCard.GetComponent<ChestRewardCard>();
            if (rewardCards[i] == null)
            {
                throw new UnityException("Could not find ChestRewardCard component on '" + rewardCardPrefab + "'");
            }

            rewardCards[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The rarity titles are shared static objects, so they are hidden whenever this screen is
    /// disabled.
    /// </summary>
    void OnDisable()
    {
        ChestScreenRarityTitle.commonInstance.SetActive(false);
        ChestScreenRarityTitle.rareInstance.SetActive(false);
        ChestScreenRarityTitle.epicInstance.SetActive(false);
        ChestScreenRarityTitle.legendaryInstance.SetActive(false);
    }

    /// <summary>
    /// Sets up the screen each time it opens: the tutorial objects, the starting rarity, the intro
    /// animation, badges and sprites.
    /// </summary>
    void OnEnable()
    {
        bool inChestTutorial = InChestTutorial();
        for (int i = 0; i < tutorialObjectsToEnable.Length; i++)
        {
            tutorialObjectsToEnable[i].SetActive(inChestTutorial);
        }

        for (int i = 0; i < tutorialObjectsToDisable.Length; i++)
        {
            tutorialObjectsToDisable[i].SetActive(!inChestTutorial);
        }

        int commonAmount = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.CommonChests);
        int rareAmount = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.RareChests);
        int epicAmount = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.EpicChests);
        int legendaryAmount = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.LegendaryChests);

       

       // Picks the rarity with the most chests, with ties going to the first check that passes:
       // Legendary, then Epic, Rare, Common. With counts 2, 0, 2, 1 for common, rare, epic and
       // legendary, Epic wins; with every count at 0, Legendary is chosen.
       if(legendaryAmount >= epicAmount && legendaryAmount >= rareAmount && legendaryAmount >= commonAmount)
       {
            ChangeChestType(ChestTypes.Legendary);
       }
       else if (epicAmount >= legendaryAmount && epicAmount >= rareAmount && epicAmount >= commonAmount)
       {
            ChangeChestType(ChestTypes.Epic);
       }
       else if (rareAmount >= legendaryAmount && rareAmount >= epicAmount && rareAmount >= commonAmount)
       {
            ChangeChestType(ChestTypes.Rare);
       }
       else if (commonAmount >= legendaryAmount && commonAmount >= epicAmount && commonAmount >= rareAmount)
       {
            ChangeChestType(ChestTypes.Common);
       }

        // When the equipment menu marks that the player came from the shop, its requested chest
        // type replaces the count-based choice and the flag is cleared so it applies once.
        if(SelectionMenuEquipment.Instance != null && SelectionMenuEquipment.Instance.isFromShop == true)
        {
            SelectionMenuEquipment.Instance.isFromShop = false;
            ChangeChestType(SelectionMenuEquipment.Instance.fromeShopChestType);
        }
        

        // The intro plays only if at least one rarity has chests.
        if(legendaryAmount != 0 || epicAmount != 0 || rareAmount != 0 || commonAmount != 0 )
        {
            lootBoxScript.lootBoxAnimator.Play(animIntroName);
        }
       
        UpdateNotifications();

        UpdateSideChestSprites();

        for (int i = 0; i < scrollFinishedPFX.Length; i++)
        {
            scrollFinishedPFX[i].SetActive(false);
        }

        // Keeps this object inactive whenever the screen opens.
        spawnObjectOnCreate.gameObject.SetActive(false);
       
    }

    /// <summary>
    /// Starts a left slide, which selects the next chest type.
    /// </summary>
    public void NextChestType()
    {
        SetScrollState(ScrollStates.Left);
    }

    /// <summary>
    /// Starts a right slide, which selects the previous chest type.
    /// </summary>
    public void PreviousChestType()
    {
        SetScrollState(ScrollStates.Right);
    }

    /// <summary>
    /// Makes a_chestType the selected rarity and applies it everywhere except the sprites:
    /// hierarchies, titles, the 3D chest's type, the purchase button and the centre count text.
    /// </summary>
    void ChangeChestType(ChestTypes a_chestType)
    {
       
        chestType = a_chestType;

        // Counts are read once here and reused by the visibility loops below.
        bool hasCommonChests = (SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.CommonChests) > 0);
        bool hasRareChests = (SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.RareChests) > 0);
        bool hasEpicChests = (SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.EpicChests) > 0);
        bool hasLegendaryChests = (SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.LegendaryChests) > 0);

        // Each rarity's plain list is active only when it is the selected rarity; the
        // "OnlyIfHasChests" list also needs chests and no scroll in progress.
        for (int i = 0; i < commonHierarchy.Length; i++)
        {
            commonHierarchy[i].SetActive(chestType == ChestTypes.Common);
        }

        for (int i = 0; i < commonHierarchyOnlyIfHasChests.Length; i++)
        {
            commonHierarchyOnlyIfHasChests[i].SetActive(chestType == ChestTypes.Common && hasCommonChests && scrollState == ScrollStates.NotScrolling);
        }

        for (int i = 0; i < rareHierarchy.Length; i++)
        {
            rareHierarchy[i].SetActive(chestType == ChestTypes.Rare);
        }

        for (int i = 0; i < rareHierarchyOnlyIfHasChests.Length; i++)
        {
            rareHierarchyOnlyIfHasChests[i].SetActive(chestType == ChestTypes.Rare && hasRareChests && scrollState == ScrollStates.NotScrolling);
        }

        for (int i = 0; i < epicHierarchy.Length; i++)
        {
            epicHierarchy[i].SetActive(chestType == ChestTypes.Epic);
        }

        for (int i = 0; i < epicHierarchyOnlyIfHasChests.Length; i++)
        {
            epicHierarchyOnlyIfHasChests[i].SetActive(chestType == ChestTypes.Epic && hasEpicChests && scrollState == ScrollStates.NotScrolling);
        }

        for (int i = 0; i < legendaryHierarchy.Length; i++)
        {
            legendaryHierarchy[i].SetActive(chestType == ChestTypes.Legendary);
        }

        // The rarity titles are static shared objects; exactly the selected rarity's title is
        // shown.
        ChestScreenRarityTitle.commonInstance.SetActive(chestType == ChestTypes.Common);
        ChestScreenRarityTitle.rareInstance.SetActive(chestType == ChestTypes.Rare);
        ChestScreenRarityTitle.epicInstance.SetActive(chestType == ChestTypes.Epic);
        ChestScreenRarityTitle.legendaryInstance.SetActive(chestType == ChestTypes.Legendary);

        for (int i = 0; i < legendaryHierarchyOnlyIfHasChests.Length; i++)
        {
            legendaryHierarchyOnlyIfHasChests[i].SetActive(chestType == ChestTypes.Legendary && hasLegendaryChests && scrollState == ScrollStates.NotScrolling);
        }

        // Only the 3D chest's type changes here; its materials are swapped by
        // UpdateSideChestSprites.
        lootBoxScript.SetType(a_chestType);
        buyChestButton.chestType = a_chestType;
        // The product id is read from a string variable whose key is the type name plus
        // "ChestProductId", for example "EpicChestProductId".
        buyChestButton.itemId = StringVariables.GetString((a_chestType.ToString() + "ChestProductId"));
        // Common and Rare chests are priced in GemsP1; every other type is priced in GemsP2.
        buyChestButton.currency = (a_chestType == ChestTypes.Common || a_chestType == ChestTypes.Rare) ? CurrencyTypes.GemsP1 : CurrencyTypes.GemsP2;
        buyChestButton.UpdateDetails();

        switch (a_chestType)
        {
         

            case ChestTypes.Common:
            centerChestAmountText.text = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.CommonChests).ToString();
            break;

            case ChestTypes.Rare:
            centerChestAmountText.text = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.RareChests).ToString();
            break;

            case ChestTypes.Epic:
            centerChestAmountText.text = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.EpicChests).ToString();
            break;

            case ChestTypes.Legendary:
            centerChestAmountText.text = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.LegendaryChests).ToString();
            break;
        }


    }

    /// <summary>
    /// Restores the three visible slots to the layout captured in Awake, hides the buffer and makes
    /// both side groups opaque again. Used when a scroll ends.
    /// </summary>
    void ResetCarouselPositions()
    {
        leftChestTransform.anchoredPosition = leftPosition;
        leftChestTransform.localScale = new Vector3(leftScale, leftScale, leftScale);
        leftChestImage.color = new Color(leftChestImage.color.r, leftChestImage.color.g, leftChestImage.color.b, leftAlpha);

        centerChestTransform.anchoredPosition = centerPosition;
        centerChestTransform.localScale = new Vector3(centerScale, centerScale, centerScale);
        centerChestImage.color = new Color(centerChestImage.color.r, centerChestImage.color.g, centerChestImage.color.b, centerAlpha);

        rightChestTransform.anchoredPosition = rightPosition;
        rightChestTransform.localScale = new Vector3(rightScale, rightScale, rightScale);
        rightChestImage.color = new Color(rightChestImage.color.r, rightChestImage.color.g, rightChestImage.color.b, rightAlpha);

        bufferChestTransform.localScale = Helpers.Vec3Zero;

        leftCanvasGroup.alpha = 1;
        rightCanvasGroup.alpha = 1;
    }

    /// <summary>
    /// Returns the 3D view to its pre-open look: hides the post-open UI and reward cards, restarts
    /// the intro and undoes the prize zoom.
    /// </summary>
    void ResetFromChestAppear()
    {
        postOpenHierarchy.SetActive(false);
        chestAnimator.Play(animIntroName);

        for (int i = 0; i < rewardCards.Length; i++)
        {
            rewardCards[i].gameObject.SetActive(false);
        }
        camera3D.orthographicSize = cameraStartingOrthoSize;
    }


    // change chest states
    void SetState(States a_state)
    {
        // Every state change is dropped while the carousel is scrolling, including calls from
        // callbacks, so a transition sent during a scroll is lost rather than queued.
        if (scrollState != ScrollStates.NotScrolling)
        {
            return;
        }
        // The previous state is kept so CalculateRewards can tell a fresh open from a follow-on
        // chest.
        States previousState = state;
        state = a_state;
        // Timed states in Update measure their duration from this moment.
        stateStartTime = Time.time;
        Debug.LogError("State " + a_state);
        switch (state)
        {
            case States.ChestAppear:

                // Currency buttons are enabled only once the tutorial progress stat is 4 or more.
                UICurrencyController.instance.SetButtonsEnabled(PlayerProfile.GetStatInt(PlayerProfileStats.HasPlayedTutorial, 0) >= 4);
                

                chestQuantityLayout.Play("On");
                AudioController.Play("UI_Loot_Spawn");
                openChestButtonAnimator.Play("On");
                buyChestButtonAnimator.Play("On");
                backButtonAnimator.Play("On");
                backButton.interactable = true;
                preOpenButtonContainer.SetActive(true);
                preOpenHierarchy.SetActive(true);
                // The reset runs after the pre-open UI is shown, and it replays the intro
                // animation.
                ResetFromChestAppear();

                for (int i = 0; i < chestGlowPFX.Length; i++)
                {
                    var ems = chestGlowPFX[i].emission;
                    ems.enabled = true;
                }

                // If the selected rarity is empty, its "OnlyIfHasChests" objects are hidden; a
                // non-zero count leaves them as they are.
                switch (chestType)
                {

                    case ChestTypes.Common:
                    if (SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.CommonChests) == 0)
                    {
                        for (int i = 0; i < commonHierarchyOnlyIfHasChests.Length; i++)
                        {
                            commonHierarchyOnlyIfHasChests[i].SetActive(false);
                        }
                    }
                    break;

                    case ChestTypes.Rare:
                    if (SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.RareChests) == 0)
                    {
                        for (int i = 0; i < rareHierarchyOnlyIfHasChests.Length; i++)
                        {
                            rareHierarchyOnlyIfHasChests[i].SetActive(false);
                        }
                    }
                    break;

                    case ChestTypes.Epic:
                    if (SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.EpicChests) == 0)
                    {
                        for (int i = 0; i < epicHierarchyOnlyIfHasChests.Length; i++)
                        {
                            epicHierarchyOnlyIfHasChests[i].SetActive(false);
                        }
                    }
                    break;

                    case ChestTypes.Legendary:
                    if (SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.LegendaryChests) == 0)
                    {
                        for (int i = 0; i < legendaryHierarchyOnlyIfHasChests.Length; i++)
                        {
                            legendaryHierarchyOnlyIfHasChests[i].SetActive(false);
                        }
                    }
                    break;
                }


                ChestScreenRarityTitle.commonInstance.SetActive(chestType == ChestTypes.Common);
                ChestScreenRarityTitle.rareInstance.SetActive(chestType == ChestTypes.Rare);
                ChestScreenRarityTitle.epicInstance.SetActive(chestType == ChestTypes.Epic);
                ChestScreenRarityTitle.legendaryInstance.SetActive(chestType == ChestTypes.Legendary);

                // Starts the side-chest regrow in Update; it only runs while no shrink is in
                // progress.
                growChestsProgress = 0.01f;

                // Effects that were hidden on Open are brought back for the next chest.
                for (int i = 0; i < pfxToDisableOnChestDisappear.Length; i++)
                {
                    pfxToDisableOnChestDisappear[i].SetActive(true);
                }

                UpdateNotifications();

                break;

            case States.CalculateRewards:

                // Currency buttons stay disabled until the screen returns to ChestAppear.
                UICurrencyController.instance.SetButtonsEnabled(false);

                // Side chests shrink only when opening from the carousel; from NextChestFallingIn
                // the shrink is not restarted.
                if (previousState == States.ChestAppear)
                {
                    shrinkChestsProgress = 0.01f;
                }

                // A chest started through OuHuangChest spends a Free chest; otherwise one chest of
                // the selected rarity is spent. The callbacks move the state on, so
                // CalculateRewards has no exit in Update.
                if (isOuhuangChest)
                {
                    SaveGameBase<SaveGameInventory>.Instance.UseChest(ChestTypes.Free, OnChestOpenSuccessful, OnChestOpenFailed, 1);
                }
                else
                {
                    SaveGameBase<SaveGameInventory>.Instance.UseChest(chestType, OnChestOpenSuccessful, OnChestOpenFailed, 1);
                }

                // Titles, scroll effects and glow are switched off while the chest is being spent
                // and opened.
                ChestScreenRarityTitle.commonInstance.SetActive (false);
                ChestScreenRarityTitle.rareInstance.SetActive (false);
                ChestScreenRarityTitle.epicInstance.SetActive (false);
                ChestScreenRarityTitle.legendaryInstance.SetActive (false);

                for (int i = 0; i < scrollFinishedPFX.Length; i++)
                {
                    scrollFinishedPFX[i].SetActive(false);
                }

                for (int i = 0; i < chestGlowPFX.Length; i++)
                {
                    var ems = chestGlowPFX[i].emission;
                    ems.enabled = false;
                }
                

                UpdateNotifications();

                break;


            // Idle lasts one frame: Update advances straight to Opening. Entering it hides the
            // quantity layout and the buttons, and makes them non-interactable.
            case States.Idle:
                chestAnimator.SetTrigger("Excited");
                AudioController.Play("UI_Loot_Unlock");
                chestQuantityLayout.Play("Off");
                openChestButtonAnimator.Play("Off");
                buyChestButtonAnimator.Play("Off");
                backButtonAnimator.Play("Off");
                backButton.interactable = false;
                buyChestButton.button.interactable = false;
                openChestButton.interactable = false;
                

                break;

            // Opening has no timed exit in Update; it stays until something outside this method
            // calls AdvanceState.
            case States.Opening:
                preOpenButtonContainer.SetActive(false);
                chestAnimator.SetTrigger(animOpenTrigger);
                break;

            // Entering Open starts the wait for rewardsShowingDuration in Update. Only Legendary
            // and Epic chests shake the camera.
            case States.Open:
                AudioController.Play("UI_Loot_Open");
                if( chestType == ChestTypes.Legendary || chestType == ChestTypes.Epic)
                    CameraShake.chestInstance.StartCameraShake(StaticStrings.CameraShakes.chestOpen, false);
               
                // The open effect is switched off and on again so its object is re-enabled even if
                // it was still active from the previous chest.
                lootBoxScript.openPFX.SetActive(false);
                lootBoxScript.openPFX.SetActive(true);
                
                for (int i = 0; i < pfxToDisableOnChestDisappear.Length; i++)
                {
                    pfxToDisableOnChestDisappear[i].SetActive(false);
                }

                break;

            case States.ShowingPrize:

                // Used only in the two-reward layout: the first card goes right and later cards go
                // left.
                bool assign = false;
                // Only the first NUM_CONSUME slots are shown, and slots without a reward or card
                // are skipped. With NUM_CONSUME at 3, slot i takes position i cast to
                // ChestRewardCard.Positions.
                for (int i = 0; i < NUM_CONSUME; i++)
                {
                    if (rewards[i] != null && rewardCards[i] != null)
                    {
                        rewardCards[i].gameObject.SetActive(true);
                        if (NUM_CONSUME == NUM_REWARDS_FROM_CHEST)
                        {
                            rewardCards[i].Populate(rewards[i], (ChestRewardCard.Positions)i, true);
                        }
                        else if (NUM_CONSUME == 2)
                        {
                            rewardCards[i].Populate(rewards[i], assign ? ChestRewardCard.Positions.Left : ChestRewardCard.Positions.Right, true);
                            assign = true;
                        }
                        else
                        {
                            rewardCards[i].Populate(rewards[i], ChestRewardCard.Positions.Middle, true);
                        }
                    }
                }               
                
                // Swaps the pre-open UI for the post-open UI but keeps its buttons hidden until
                // NextChestOrClaimPrompt.
                preOpenHierarchy.SetActive(false);
                postOpenHierarchy.SetActive(true);
                postOpenButtonContainer.SetActive(false);
                break;

            // Starts the disappear animation; Update waits disappearAnimDuration before the
            // prompt.
            case States.ChestDisappear:
                chestAnimator.SetTrigger(animDisappearTrigger);
                break;

            // Waits for a button. The next-chest button appears only if the spent rarity still has
            // chests; otherwise, or after a chest opened through OuHuangChest, the okay button
            // appears.
            case States.NextChestOrClaimPrompt:
                postOpenButtonContainer.SetActive(true);
                Debug.Log("isOuhuangChest " + isOuhuangChest.ToString());
                // After such a chest, the 3D chest is given back the selected rarity's materials.
                if (isOuhuangChest)
                {

                    switch (chestType)
                    {
                        case ChestTypes.Common:
                        lootBoxScript.SwapMaterials(commonChestMaterial, commonKeyMaterial);
                        break;

                        case ChestTypes.Rare:
                        lootBoxScript.SwapMaterials(rareChestMaterial, rareKeyMaterial);
                        break;

                        
                        case ChestTypes.Epic:
                        lootBoxScript.SwapMaterials(epicChestMaterial, epicKeyMaterial);
                        break;
         

                        case ChestTypes.Legendary:
                        lootBoxScript.SwapMaterials(legendaryChestMaterial, legendaryKeyMaterial);
                        break;
                        
                    }

                    okayButton.SetActive(true);
                    nextChestButton.SetActive(false);
                }
                else
                {
                    // Counts are read after the spend, so the count reflects the chest just used.
                    bool hasChestsLeft = false;

                    switch (chestType)
                    {

                        case ChestTypes.Common:

                        hasChestsLeft = (SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.CommonChests) > 0);
                        break;

                        case ChestTypes.Rare:

                        hasChestsLeft = (SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.RareChests) > 0);
                        break;

                        case ChestTypes.Epic:

                        hasChestsLeft = (SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.EpicChests) > 0);
                        break;

                        case ChestTypes.Legendary:

                        hasChestsLeft = (SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.LegendaryChests) > 0);
                        break;
                    }

                    if (hasChestsLeft)
                    {
                        nextChestButton.SetActive(true);
                        okayButton.SetActive(false);
                    }
                    else
                    {
                        nextChestButton.SetActive(false);
                        okayButton.SetActive(true);
                    }
                }
                // Turns off the open effect that was restarted on Open.
                lootBoxScript.openPFX.SetActive(false);
                break;

            // Resets the 3D view for another chest of the same rarity; Update moves to
            // CalculateRewards after nextChestFallInDuration.
            case States.NextChestFallingIn:
                ResetFromChestAppear();
                AudioController.Play("UI_Loot_Spawn");
                break;

            case States.Finished:
                // Resetting runs ChestAppear's entry actions inside this call, and only then is
                // the OuHuangChest flag cleared.
                ResetState();
                isOuhuangChest = false;
                break;

            default:
                throw new UnityException("Unhandled State " + state);
        }
    }

    /// <summary>
    /// Success callback from UseChest. It records an open stat, fills reward slots, flags new items
    /// in the menus, logs analytics, hides the spinner and advances CalculateRewards to Idle. The
    /// two id lists are read at the same index.
    /// </summary>
    public void OnChestOpenSuccessful(List<string> a_obtainedItemsID, List<string> a_duplicateIds, string freetime, bool isOuHuangChest = false)
    {
        // The first reward lands in a random slot from 0 up to the item count minus one. With one
        // item, that slot is always 0, which is the slot ShowingPrize shows.
        int customItemSlotCounter = UnityEngine.Random.Range(0, a_obtainedItemsID.Count);

        // The stat follows the selected carousel rarity, which is also the case after
        // OuHuangChest.
        switch (chestType)
        {
            case ChestTypes.Common:
            {
                    PlayerProfile.AddStat(PlayerProfileStats.CommonChestOpen, 1);
                    break;
            }
            case ChestTypes.Rare:
            {
                    PlayerProfile.AddStat(PlayerProfileStats.RareChestOpen, 1);
                    break;
            }
            case ChestTypes.Epic:
            {
                    PlayerProfile.AddStat(PlayerProfileStats.EpicChestOpen, 1);
                    break;
            }
            case ChestTypes.Legendary:
            {
                    PlayerProfile.AddStat(PlayerProfileStats.LegendaryChestOpen, 1);
                    break;
            }
            default:
            throw new UnityException("Unhandled chest type in ChestRewardScreen.OnChestOpenSuccessful");
        }
        
        for (int i = 0; i < a_obtainedItemsID.Count; i++)
        {           
            // Each Reward is built by looking up the id in the shop items, then the bundles.
            rewards[customItemSlotCounter] = new Reward(a_obtainedItemsID[i],a_duplicateIds[i]);

            // Only items that are not gem, coin or power-gel packs and have no duplicate id count
            // as new, so only those get "not selected" notification flags.
            if(!a_obtainedItemsID[i].StartsWith("GemPack") && !a_obtainedItemsID[i].StartsWith("Gem_")
                                                            && !a_obtainedItemsID[i].StartsWith("Coin_")
                                                            && !a_obtainedItemsID[i].StartsWith("PowerGelPack")
                                                            && string.IsNullOrEmpty(a_duplicateIds[i]))
            {
                // New runes flag the runes upgrade tab and the main-menu upgrades entry.
                if (rewards[customItemSlotCounter].itemType == ChestItemTypes.Rune)
                {
                    NotiIcon.SetCatalogueItemNotSelected(a_obtainedItemsID[i]);
                    NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.Upgrades_Runes);
                    NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.MainMenu_Upgrades);
                }
                else
                {
                    NotiIcon.SetCatalogueItemNotSelected(a_obtainedItemsID[i]);

                    // Other new items flag the equipment tab that matches their type; unrecognised
                    // types flag only the loadout entry below.
                    switch (SelectionMenuEquipment.GetTypeFromPlayFabItemId(a_obtainedItemsID[i]))
                    {
                        case SelectionMenuEquipment.EquipmentTypes.COLOR:
                        NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.Equipment_Color);
                        break;
                        case SelectionMenuEquipment.EquipmentTypes.HAT:
                        NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.Equipment_Hats);
                        break;
                        case SelectionMenuEquipment.EquipmentTypes.FACE:
                        NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.Equipment_Faces);
                        break;
                        case SelectionMenuEquipment.EquipmentTypes.TAIL:
                        NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.Equipment_Tails);
                        break;
                        case SelectionMenuEquipment.EquipmentTypes.WEAPON:
                        NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.Equipment_Weapons);
                        break;
                    }


                    NotiIcon.SetParentItemNotSelected(NotiIcon.ParentIcons.MainMenu_Loadout);


                    
                }
            }

            // Steps to the next slot and wraps after index 2. Starting at 1 with three items fills
            // slots 1, 2 and then 0.
            customItemSlotCounter++;

            if (customItemSlotCounter >2)
            {
                customItemSlotCounter = 0;
            }
        }

        // The equipment list, its badges and both navigation badges are rebuilt so the new flags
        // show.
        MenuManager.instance.equipMenu.PopulateItemsList();
        MenuManager.instance.equipMenu.UpdateNotificationIcons();
        MenuManager.instance.scrollNav.notiIconUpgrades.RefreshState();
        MenuManager.instance.scrollNav.notiIconLoadout.RefreshState();

        // Opening during the chest tutorial sets the tutorial progress stat to 2 and logs the
        // tutorial chest event.
        if (InChestTutorial())
        {
            PlayerProfile.SetStat(PlayerProfileStats.HasPlayedTutorial, 2);
            PlayfabManager.instance.LogEvent(StaticStrings.AnalyticEvents.tutorialChestOpen);
        }

        // Logs a chest-opened event with the selected rarity's name as the chest type parameter.
        PlayfabManager.instance.LogEvent(StaticStrings.AnalyticEvents.chestOpened, new KeyValuePair<string, object>(StaticStrings.AnalyticParameters.chestType, chestType.ToString()));
       
        PanelManager.Instance.DisableScreen(PanelID.SpinningAnimator);
        // Must be the last step, since the state change starts the Idle animations.
        AdvanceState();
    }

    /// <summary>
    /// Failure callback from UseChest: hides the spinner, shows a single-option popup and returns
    /// to ChestAppear.
    /// </summary>
    public void OnChestOpenFailed()
    {
        PanelManager.Instance.DisableScreen(PanelID.SpinningAnimator);
        // Escaped "\n" sequences in the translated body are turned into real line breaks before
        // display.
        PopupMessageBase.PopupInfo popupInfo = new PopupMessageBase.PopupInfo(
            GUIUtils.GetTermTranslation("CHEST_OPEN_FILD_TITLE"),
            null,
            GUIUtils.GetTermTranslation("CHEST_OPEN_FILD_CONTENT").Replace("\\n", "\n"),
            GUIUtils.GetTermTranslation("YES"),
            PopupWindowContainer.PopupIDs.SingleOption,
            null,
            null,
            null);
        // The popup is shown or queued through the menu's popup controller.
        MenuManager.instance.popupController.PopupOrQueue(popupInfo, true);
        // Returning to ChestAppear re-enables the carousel; SetState ignores this if a scroll is
        // in progress.
        SetState(States.ChestAppear);
    }

    void UpdateNotifications()
    {
        // dont mess with it if we are in game
        if (state != States.ChestAppear)
        {
            // Outside ChestAppear every badge is hidden and no counts are written.
            leftChestNotification.SetActive(false);
            centerChestNotification.SetActive(false);
            rightChestNotification.SetActive(false);
            bufferChestNotification.SetActive(false);
            return;
        }

        // SetScrollState already switched chestType to the destination, so during a scroll this
        // index is stepped back by one in the opposite direction. The centre count then matches
        // the type whose image is still moving.
        int chestTypeInt = (int)chestType;

        if(scrollState == ScrollStates.Left)
        {
            chestTypeInt--;
        }
        else if(scrollState == ScrollStates.Right)
        {
            chestTypeInt++;
        }

        // Wraps the index into 1 to 3: for example, an index of 3 stepped up to 4 becomes 1.
        if(chestTypeInt < 1)
        {
            chestTypeInt = 3;
        }
        if(chestTypeInt > 3)
        {
            chestTypeInt = 1;
        }

        // Counts are read once and shared by all four slots.
        int commonChestCount = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.CommonChests);
        int rareChestCount = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.RareChests);
        int epicChestCount = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.EpicChests);
        int legendaryChestCount = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.LegendaryChests);

        switch((ChestTypes)chestTypeInt)
        {
            case ChestTypes.Common:
            centerChestNotification.SetActive(commonChestCount > 0);
            centerChestAmountText.text = commonChestCount.ToString();
            break;
            case ChestTypes.Rare:
            centerChestNotification.SetActive( rareChestCount > 0);
            centerChestAmountText.text = rareChestCount.ToString();
            break;
            case ChestTypes.Epic:
            centerChestNotification.SetActive( epicChestCount > 0);
            centerChestAmountText.text = epicChestCount.ToString();
            break;
            case ChestTypes.Legendary:
            centerChestNotification.SetActive(legendaryChestCount > 0);
            centerChestAmountText.text = legendaryChestCount.ToString();
            break;
        }

        // Left and right badges use the neighbours of chestType itself, not the adjusted index.
        switch(previousChestType)
        {
            case ChestTypes.Common:
            leftChestNotification.SetActive( commonChestCount > 0);
            leftChestAmountText.text = commonChestCount.ToString();
            break;
            case ChestTypes.Rare:
            leftChestNotification.SetActive( rareChestCount > 0);
            leftChestAmountText.text = rareChestCount.ToString();
            break;
            case ChestTypes.Epic:
            leftChestNotification.SetActive( epicChestCount > 0);
            leftChestAmountText.text = epicChestCount.ToString();
            break;
            case ChestTypes.Legendary:
            leftChestNotification.SetActive( legendaryChestCount > 0);
            leftChestAmountText.text = legendaryChestCount.ToString();
            break;
        }

        switch(nextChestType)
        {
            case ChestTypes.Common:
            rightChestNotification.SetActive( commonChestCount > 0);
            rightChestAmountText.text = commonChestCount.ToString();
            break;
            case ChestTypes.Rare:
            rightChestNotification.SetActive( rareChestCount > 0);
            rightChestAmountText.text = rareChestCount.ToString();
            break;
            case ChestTypes.Epic:
            rightChestNotification.SetActive( epicChestCount > 0);
            rightChestAmountText.text = epicChestCount.ToString();
            break;
            case ChestTypes.Legendary:
            rightChestNotification.SetActive( legendaryChestCount > 0);
            rightChestAmountText.text = legendaryChestCount.ToString();
            break;
        }

        // The buffer badge is only set during a scroll, two steps from the adjusted index,
        // wrapping below 0 or at 5 and above. An index of 2 shifted by 2 gives 4, which stays
        // unchanged.
        if(scrollState != ScrollStates.NotScrolling)
        {
            int bufferChestShift;

            if(scrollState == ScrollStates.Left)
            {
                bufferChestShift = 2;
            }
            else
            {
                bufferChestShift = -2;
            }

            int bufferChestTypeInt = chestTypeInt + bufferChestShift;
            if(bufferChestTypeInt < 0)
            {
                bufferChestTypeInt += 5;
            }
            else if(bufferChestTypeInt >= 5)
            {
                bufferChestTypeInt -= 5;
            }

            switch((ChestTypes)bufferChestTypeInt)
            {
                case ChestTypes.Common:
                bufferChestNotification.SetActive(commonChestCount > 0);
                bufferChestAmountText.text = commonChestCount.ToString();
                break;
                case ChestTypes.Rare:
                bufferChestNotification.SetActive(rareChestCount > 0);
                bufferChestAmountText.text = rareChestCount.ToString();
                break;
                case ChestTypes.Epic:
                bufferChestNotification.SetActive(epicChestCount > 0);
                bufferChestAmountText.text = epicChestCount.ToString();
                break;
                case ChestTypes.Legendary:
                bufferChestNotification.SetActive(legendaryChestCount > 0);
                bufferChestAmountText.text = legendaryChestCount.ToString();
                break;
            }
        }
    }

    

    /// <summary>
    /// Starts or ends a carousel scroll. Starting switches the selected rarity right away and
    /// prepares the buffer image; ending snaps the images back to their resting layout and
    /// refreshes sprites and badges.
    /// </summary>
    void SetScrollState(ScrollStates a_state)
    {
        // The centre badge is hidden on any scroll request, before the checks below can reject it.
        if( a_state == ScrollStates.Left || a_state == ScrollStates.Right)
        {
            centerChestNotification.SetActive(false);
        }

        // Repeated requests are ignored, so Update's end-of-scroll call does nothing while already
        // NotScrolling.
        if(a_state == scrollState)
        {
            return;
        }

        // Scrolling is only allowed in ChestAppear, never during an opening.
        if(state != States.ChestAppear)
        {
            return;
        }

        // Only NotScrolling may interrupt a running scroll; a second direction is refused.
        if(a_state != ScrollStates.NotScrolling && scrollState != ScrollStates.NotScrolling)
        {
            return;
        }
       

        // Ending a scroll resets the slots to their saved layout. The rarity changed when the
        // scroll began, so the sprite refresh below makes the snap-back look like the move
        // finished.
        switch(scrollState)
        {
            case ScrollStates.Left:
            scrollProgress = 0;
            ResetCarouselPositions();
            break;

            case ScrollStates.Right:
            scrollProgress = 0;
            ResetCarouselPositions();
            break;

            case ScrollStates.NotScrolling:
            scrollProgress = 0;
            break;
        }

        scrollState = a_state;

        int bufferIndex = 0;

        switch(scrollState)
        {
            // A left slide grows the buffer in the right-hand slot at the left slot's alpha, while
            // the other images slide toward the left.
            case ScrollStates.Left:
            bufferChestTransform.anchoredPosition = rightPosition;
            bufferImage.color = new Color(bufferImage.color.r, bufferImage.color.g, bufferImage.color.b, leftAlpha);

            // Buffer index is the type plus two, wrapped by 4: a type value of 3 gives 5, which
            // becomes 1.
            bufferIndex = (int)chestType + 2;
            if(bufferIndex >= 4)
            {
                bufferIndex -= 4;
            }

            // The next type is the current value plus one, wrapping to 1 at 4 or above.
            int nextChestTypeInt = (int)chestType + 1;
            if(nextChestTypeInt == 0)
            {
                nextChestTypeInt = (int)chestType + 1;
            }
            if(nextChestTypeInt >= 4)
            {
                nextChestTypeInt = 1;
            }

            // The rarity changes at the start of the scroll, so Update's "chest in center" check
            // already uses the destination during the slide.
            ChangeChestType((ChestTypes)nextChestTypeInt);
            break;

            // A right slide grows the buffer in the left-hand slot at the right slot's alpha.
            case ScrollStates.Right:
            bufferChestTransform.anchoredPosition = leftPosition;
            bufferImage.color = new Color(bufferImage.color.r, bufferImage.color.g, bufferImage.color.b, rightAlpha);

            // Buffer index is the type minus two, wrapped by 4: a type value of 1 gives -1, which
            // becomes 3.
            bufferIndex = (int)chestType - 2;
            if(bufferIndex < 0)
            {
                bufferIndex += 4;
            }

            // The previous type is the current value minus one, wrapping to 3 at 0 or below.
            int previousChestTypeInt = (int)chestType - 1;
            if(previousChestTypeInt <= 0)
            {
                previousChestTypeInt = 3;
            }

            ChangeChestType((ChestTypes)previousChestTypeInt);
            break;
        }

        if(scrollState != ScrollStates.NotScrolling)
        {
            // During a scroll, only the buffer's sprite is chosen here; the other images keep
            // their sprites until the scroll ends.
            ChestTypes buferChestType = (ChestTypes)bufferIndex;
            // set buffer sprite spriteu
            switch (buferChestType)
            {


                case ChestTypes.Common:
                bool hasCommonChests = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.CommonChests) > 0;
                bufferImage.sprite = hasCommonChests ? commonChestSprite : commonNoChestSprite;
                break;

                case ChestTypes.Rare:
                bool hasRareChests = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.RareChests) > 0;
                bufferImage.sprite = hasRareChests ? rareChestSprite : rareNoChestSprite;
                break;

                case ChestTypes.Epic:
                bool hasEpicChests = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.EpicChests) > 0;
                bufferImage.sprite = hasEpicChests ? epicChestSprite : epicNoChestSprite;
                break;

                case ChestTypes.Legendary:
                bool hasLegendaryChests = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.LegendaryChests) > 0;
                bufferImage.sprite = hasLegendaryChests ? legendaryChestSprite : legendaryNoChestSprite;
                break;
            }
        }
        else
        {
            // play switch to 3d anim
            StartCoroutine(DelayedPlaySwitchTo3DAnimation());

            // Sprites and badges are refreshed only when a scroll ends, after the 3D switch
            // animation is queued one frame later.
            UpdateSideChestSprites();
            UpdateNotifications();
        }

        // The buffer is hidden at both start and end; Update grows it during a scroll.
        bufferChestTransform.localScale = Helpers.Vec3Zero;

        UpdateCurrentOnlyIfHasChestsVisibility();

        // The 3D container is hidden while scrolling or when the selected rarity is empty.
        UpdateChestParentActive();

        // The scroll-finished effects follow the selected rarity's count, so they turn off when a
        // scroll starts toward an empty rarity.
        switch(chestType)
        {
             

            case ChestTypes.Common:
            bool hasCommonChests = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.CommonChests) > 0; 
            for (int i = 0; i < scrollFinishedPFX.Length; i++)
            {
                scrollFinishedPFX[i].SetActive(hasCommonChests);
            }
            break;

            case ChestTypes.Rare:
            bool hasRareChests = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.RareChests) > 0; 
            for (int i = 0; i < scrollFinishedPFX.Length; i++)
            {
                scrollFinishedPFX[i].SetActive(hasRareChests);
            }
            break;

            case ChestTypes.Epic:
            bool hasEpicChests = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.EpicChests) > 0; 
            for (int i = 0; i < scrollFinishedPFX.Length; i++)
            {
                scrollFinishedPFX[i].SetActive(hasEpicChests);
            }
            break;

            case ChestTypes.Legendary:
            bool hasLegendaryChests = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.LegendaryChests) > 0;
            for (int i = 0; i < scrollFinishedPFX.Length; i++)
            {
                scrollFinishedPFX[i].SetActive(hasLegendaryChests);
            }
            break;
        }
    }

    /// <summary>
    /// Rebuilds the carousel for the selected rarity: it re-skins the 3D chest, then sets the
    /// centre, left and right sprites and each animator's "HasChests" bool.
    /// </summary>
    void UpdateSideChestSprites()
    {
        bool hasCommonChests = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.CommonChests) > 0;
        bool hasRareChests = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.RareChests) > 0;
        bool hasEpicChests = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.EpicChests) > 0;
        bool hasLegendaryChests = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.LegendaryChests) > 0;
        
        switch (chestType)
        {
            case ChestTypes.Common:

            lootBoxScript.SwapMaterials(commonChestMaterial, commonKeyMaterial);
            centerChestImage.sprite = hasCommonChests ? commonChestSprite : commonNoChestSprite;
            centerChestAnimator.SetBool("HasChests", hasCommonChests);
            break;

            case ChestTypes.Rare:

            lootBoxScript.SwapMaterials(rareChestMaterial, rareKeyMaterial);
            centerChestImage.sprite = hasRareChests ? rareChestSprite : rareNoChestSprite;
            centerChestAnimator.SetBool("HasChests", hasRareChests);
            break;



            case ChestTypes.Epic:
            lootBoxScript.SwapMaterials(epicChestMaterial, epicKeyMaterial);
            centerChestImage.sprite = hasEpicChests ? epicChestSprite : epicNoChestSprite;
            centerChestAnimator.SetBool("HasChests", hasEpicChests);
            break;
  

            case ChestTypes.Legendary:
            lootBoxScript.SwapMaterials(legendaryChestMaterial, legendaryKeyMaterial);
            centerChestImage.sprite = hasLegendaryChests ? legendaryChestSprite : legendaryNoChestSprite;
            centerChestAnimator.SetBool("HasChests", hasLegendaryChests);
            break;
        }

        // Left and right use previousChestType and nextChestType, the same neighbours
        // UpdateNotifications uses.
        switch(previousChestType)
        {
            case ChestTypes.Common:
            leftChestImage.sprite = hasCommonChests ? commonChestSprite : commonNoChestSprite;
            leftChestAnimator.SetBool("HasChests", hasCommonChests);
            break;
            case ChestTypes.Rare:
            leftChestImage.sprite = hasRareChests ? rareChestSprite : rareNoChestSprite;
            leftChestAnimator.SetBool("HasChests", hasRareChests);
            break;
            case ChestTypes.Epic:
            leftChestImage.sprite = hasEpicChests ? epicChestSprite : epicNoChestSprite;
            leftChestAnimator.SetBool("HasChests", hasEpicChests);
            break;
            case ChestTypes.Legendary:
            leftChestImage.sprite = hasLegendaryChests ? legendaryChestSprite : legendaryNoChestSprite;
            leftChestAnimator.SetBool("HasChests", hasLegendaryChests);
            break;
        }

        switch (nextChestType)
        {
            case ChestTypes.Common:
            rightChestImage.sprite = hasCommonChests ? commonChestSprite : commonNoChestSprite;
            rightChestAnimator.SetBool("HasChests", hasCommonChests);
            break;
            case ChestTypes.Rare:
            rightChestImage.sprite = hasRareChests ? rareChestSprite : rareNoChestSprite;
            rightChestAnimator.SetBool("HasChests", hasRareChests);
            break;
            case ChestTypes.Epic:
            rightChestImage.sprite = hasEpicChests ? epicChestSprite : epicNoChestSprite;
            rightChestAnimator.SetBool("HasChests", hasEpicChests);
            break;
            case ChestTypes.Legendary:
            rightChestImage.sprite = hasLegendaryChests ? legendaryChestSprite : legendaryNoChestSprite;
            rightChestAnimator.SetBool("HasChests", hasLegendaryChests);
            break;
        }
    }

    /// <summary>
    /// Waits one frame so the 3D container activated by the scroll end is live before the animator
    /// trigger is set.
    /// </summary>
    IEnumerator DelayedPlaySwitchTo3DAnimation()
    {
        yield return null;
        chestAnimator.SetTrigger(anim2DTo3DTrigger);
    }

    /// <summary>
    /// In ChestAppear the 3D chest is shown only for a non-empty rarity with no scroll in progress;
    /// in every other state it is always shown.
    /// </summary>
    void UpdateChestParentActive()
    {
        if(state == States.ChestAppear)
        {
            bool hasChest = false;
            switch(chestType)
            {
                case ChestTypes.Common:
                hasChest = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.CommonChests) > 0;
                break;
                case ChestTypes.Rare:
                hasChest = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.RareChests) > 0;
                break;
                case ChestTypes.Epic:
                hasChest = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.EpicChests) > 0;
                break;
                case ChestTypes.Legendary:
                hasChest = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.LegendaryChests) > 0;
                break;
            }
            chestParentContainer.gameObject.SetActive(hasChest && scrollState == ScrollStates.NotScrolling);
        }
        else
        {
            chestParentContainer.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Progress in seconds of the side-chest regrow; ChestAppear sets it to 0.01 and Update stops
    /// once it reaches reAddCarouselChestsAfterChestOpenDuration.
    /// </summary>
    float growChestsProgress;

    /// <summary>
    /// Runs every frame: it animates the side-chest shrink or regrow, then acts on the state.
    /// ChestAppear drives the carousel slide, while the timed states advance once their duration
    /// has passed since stateStartTime.
    /// </summary>
    void Update()
    {
        // The centre's chest count is checked from the live inventory each frame.
        bool hasChestInCenter = false;

        switch (chestType)
        {
            case ChestTypes.Common:
            hasChestInCenter = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.CommonChests) > 0;
            break;
            case ChestTypes.Rare:
            hasChestInCenter = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.RareChests) > 0;
            break;
            case ChestTypes.Epic:
            hasChestInCenter = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.EpicChests) > 0;
            break;
            case ChestTypes.Legendary:
            hasChestInCenter = SaveGameBase<SaveGameInventory>.Instance.GetCurrencyCount(CurrencyTypes.LegendaryChests) > 0;
            break;
        }


        // The shrink takes priority over the regrow. It clamps at its duration, and because the
        // check needs a value strictly below the duration, it stops there.
        if(shrinkChestsProgress > 0 && shrinkChestsProgress < removeCarouselChestsOnOpeningChestDuration)
        {
            shrinkChestsProgress += Time.deltaTime;

            if(shrinkChestsProgress > removeCarouselChestsOnOpeningChestDuration)
            {
                shrinkChestsProgress = removeCarouselChestsOnOpeningChestDuration;
            }

            // Progress is normalised to 0 to 1 before curve lookup: 0.25 seconds into a 0.5 second
            // shrink evaluates the curve at 0.5.
            float newScale = disappearChestCurve.Evaluate(shrinkChestsProgress / removeCarouselChestsOnOpeningChestDuration);

            leftChestTransform.localScale = new Vector3(newScale * leftScale, newScale * leftScale, newScale * leftScale);
            rightChestTransform.localScale = new Vector3(newScale * rightScale, newScale * rightScale, newScale * rightScale);
        }
        else if(growChestsProgress > 0 && growChestsProgress < reAddCarouselChestsAfterChestOpenDuration)
        {

            // The regrow runs the same way with the appear curve, once no shrink is active.
            growChestsProgress += Time.deltaTime;

            if(growChestsProgress > reAddCarouselChestsAfterChestOpenDuration)
            {
                growChestsProgress = reAddCarouselChestsAfterChestOpenDuration;
            }

            float newScale = appearChestCurve.Evaluate(growChestsProgress / reAddCarouselChestsAfterChestOpenDuration);

            leftChestTransform.localScale = new Vector3(newScale * leftScale, newScale * leftScale, newScale * leftScale);
            rightChestTransform.localScale = new Vector3(newScale * rightScale, newScale * rightScale, newScale * rightScale);
        }


        switch (state)
        {
            case States.ChestAppear:

            // With a chest in the centre, the open button is live and the 3D chest replaces the 2D
            // sprite except while sliding, when the sprite shows instead.
            if (hasChestInCenter)
            {
                openChestButtonAnimator.enabled = true;
                openChestButton.interactable = true;
                hasChestButton.SetActive(true);
                noChestButton.SetActive(false);

                for (int i = 0; i < noChestsHierarchy.Length; i++)
                {
                    noChestsHierarchy[i].SetActive(false);
                }

                chestParentContainer.gameObject.SetActive(scrollState == ScrollStates.NotScrolling);
                centerChestImage.gameObject.SetActive(scrollState != ScrollStates.NotScrolling);

                for (int i = 0; i < chestGlowPFX.Length; i++)
                {
                    chestGlowPFX[i].gameObject.SetActive(true);
                }
            }
            else
            {
                // With no chest, the open button's animation is stopped and its first child is set
                // back to scale one, so it does not freeze mid-pulse.
                openChestButtonAnimator.enabled = false;
                openChestButton.transform.GetChild(0).localScale = Helpers.Vec3One;
                openChestButton.interactable = false;
                hasChestButton.SetActive(false);
                noChestButton.SetActive(true);

                for (int i = 0; i < noChestsHierarchy.Length; i++)
                {
                    noChestsHierarchy[i].SetActive(true);
                }

                chestParentContainer.gameObject.SetActive(false);
                centerChestImage.gameObject.SetActive(true);

                for (int i = 0; i < chestGlowPFX.Length; i++)
                {
                    chestGlowPFX[i].gameObject.SetActive(false);
                }

            }

            // The buy button is made interactable again each frame in ChestAppear, reversing
            // Idle's change.
            buyChestButton.button.interactable = true;

            // Always advances, even while not scrolling, and is clamped to the duration.
            scrollProgress += Time.deltaTime;

            if(scrollProgress > transitionDuration)
            {
                scrollProgress = transitionDuration;
            }

            // Normalised scroll progress; 0.15 seconds into a 0.3 second scroll gives 0.5 for all
            // three curves.
            float progress = scrollProgress / transitionDuration;

            float disappearSpriteScale = disappearChestCurve.Evaluate(progress);
            float appearSpriteScale = appearChestCurve.Evaluate(progress);
            float moveAmount = moveAnimationCurve.Evaluate(progress);

            switch(scrollState)
            {
                case ScrollStates.Left:



                // In a left slide, the left image shrinks away, the centre moves to the left slot
                // and the right moves to the centre, taking each slot's scale and alpha.
                leftChestTransform.localScale = new Vector3(disappearSpriteScale * leftScale, disappearSpriteScale * leftScale, disappearSpriteScale * leftScale);

                centerChestTransform.anchoredPosition = Vector2.Lerp(centerPosition, leftPosition, moveAmount);

                rightChestTransform.anchoredPosition = Vector2.Lerp(rightPosition, centerPosition, moveAmount);


                float newCenterScale = Mathf.Lerp(centerScale, leftScale, moveAmount);
                centerChestTransform.localScale = new Vector3(newCenterScale, newCenterScale, newCenterScale);

                float newRightScale = Mathf.Lerp(rightScale, centerScale, moveAmount);
                rightChestTransform.localScale = new Vector3(newRightScale, newRightScale, newRightScale);

                float newCenterAlpha = Mathf.Lerp(centerAlpha, leftAlpha, moveAmount);
                centerChestImage.color = new Color(centerChestImage.color.r, centerChestImage.color.g, centerChestImage.color.b, newCenterAlpha);

                float newRightAlpha = Mathf.Lerp(rightAlpha, centerAlpha, moveAmount);
                rightChestImage.color = new Color(rightChestImage.color.r, rightChestImage.color.g, rightChestImage.color.b, newRightAlpha);

                // The outgoing left image and its canvas group fade to zero together.
                float newLeftAlpha = Mathf.Lerp(leftAlpha, 0.0f, moveAmount);
                leftChestImage.color = new Color(leftChestImage.color.r, leftChestImage.color.g, leftChestImage.color.b, newLeftAlpha);
                leftCanvasGroup.alpha = newLeftAlpha;

                // The buffer grows toward the right slot's scale to fill the emptied position.
                bufferChestTransform.localScale = new Vector3(appearSpriteScale * rightScale, appearSpriteScale * rightScale, appearSpriteScale * rightScale);

                break;

                case ScrollStates.Right:

                // A right slide mirrors the left: the right image shrinks and fades, and the
                // centre and left move one slot right.
                rightChestTransform.localScale = new Vector3(disappearSpriteScale * rightScale, disappearSpriteScale * rightScale, disappearSpriteScale * rightScale);

                centerChestTransform.anchoredPosition = Vector2.Lerp(centerPosition, rightPosition, moveAmount);

                leftChestTransform.anchoredPosition = Vector2.Lerp(leftPosition, centerPosition, moveAmount);


                float newCenterScale2 = Mathf.Lerp(centerScale, rightScale, moveAmount);
                centerChestTransform.localScale = new Vector3(newCenterScale2, newCenterScale2, newCenterScale2);

                float newLeftScale = Mathf.Lerp(leftScale, centerScale, moveAmount);
                leftChestTransform.localScale = new Vector3(newLeftScale, newLeftScale, newLeftScale);

                float newCenterAlpha2 = Mathf.Lerp(centerAlpha, rightAlpha, moveAmount);
                centerChestImage.color = new Color(centerChestImage.color.r, centerChestImage.color.g, centerChestImage.color.b, newCenterAlpha2);

                float newLeftAlpha2 = Mathf.Lerp(leftAlpha, centerAlpha, moveAmount);
                leftChestImage.color = new Color(leftChestImage.color.r, leftChestImage.color.g, leftChestImage.color.b, newLeftAlpha2);

                float newRightAlpha2 = Mathf.Lerp(rightAlpha, 0.0f, moveAmount);
                rightChestImage.color = new Color(rightChestImage.color.r, rightChestImage.color.g, rightChestImage.color.b, newRightAlpha2);
                rightCanvasGroup.alpha = newRightAlpha2;

                bufferChestTransform.localScale = new Vector3(appearSpriteScale * leftScale, appearSpriteScale * leftScale, appearSpriteScale * leftScale);

                break;
            }

            // Exact equality works because the value above is clamped to transitionDuration. The
            // scroll then ends through SetScrollState, which ignores the call if no scroll is
            // active.
            if(scrollProgress == transitionDuration)
            {
                SetScrollState(ScrollStates.NotScrolling);
            }

            break;

            case States.Idle:
            // Idle lasts a single frame before Opening.
            AdvanceState();
            break;

            // After rewardsShowingDuration in Open, the state advances to ShowingPrize.
            case States.Open:
            if (Time.time > stateStartTime + rewardsShowingDuration)
            {
                AdvanceState();
            }
            break;

            case States.ShowingPrize:

            // When the display time runs out, the state moves to ChestDisappear. Until then, the
            // camera zooms toward zoomedInOrthoSize.
            if(Time.time > stateStartTime + prizeDisplayDuration)
            {
                AdvanceState();
            }
            else
            {
                // Progress is elapsed time over prizeDisplayDuration and stays at or below 1 in
                // this branch. Going from 5 to 2.5, halfway gives 3.75.
                camera3D.orthographicSize = Mathf.LerpUnclamped(cameraStartingOrthoSize, zoomedInOrthoSize, (Time.time - stateStartTime) / prizeDisplayDuration);
            }


            break;

            case States.ChestDisappear:

            if(Time.time > stateStartTime + disappearAnimDuration)
            {
                AdvanceState();
            }

            break;

            // Goes back to CalculateRewards instead of advancing, so the same rarity is spent
            // again.
            case States.NextChestFallingIn:

            if(Time.time > stateStartTime + nextChestFallInDuration)
            {
                SetState(States.CalculateRewards);
            }

            break;

            // These states have no timed exit and wait for callbacks, buttons or external calls.
            case States.CalculateRewards:
            case States.Opening:
            case States.NextChestOrClaimPrompt:
            case States.Finished:
            break;

            default:

            throw new UnityException("Unhandled State " + state);
        }
    }

    /// <summary>
    /// Restores the chest screen's 3D presentation after the obtained screen: the fade object and
    /// camera are shown, the spawn object is hidden and chest dragging is unblocked.
    /// </summary>
    public void ObtainedScreenDelegate () {
        ChestFadeOut.instance.gameObject.SetActive(true);
        camera3D.gameObject.SetActive(true);
        spawnObjectOnCreate.gameObject.SetActive(false);
        RotateChest.BlockDragging = false;
    }

    /// <summary>
    /// The back button acts in only three states. In ChestAppear it fades out to the main menu, in
    /// Idle it advances, and in NextChestOrClaimPrompt it finishes. Every other state, including
    /// Opening, ignores it.
    /// </summary>
    public void OnAndroidBackButtonPushed()
    {
        switch (state)
        {
            case States.Open:
                break;
            case States.CalculateRewards:
                break;
            case States.ShowingPrize:
                break;
            case States.ChestDisappear:
                break;
            case States.NextChestFallingIn:
                break;
            case States.NextChestOrClaimPrompt:
                SetFinishState();
                break;
            case States.ChestAppear:
                ChestFadeOut.instance.FadeOutChest(PanelID.MainMenu);
                break;
            case States.Opening:
                break;
            case States.Idle:
                AdvanceState();
                break;
            case States.Finished:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// One reward from a chest: an id resolved to either a shop item or a bundle, plus its count,
    /// rarity, type and duplicate id.
    /// </summary>
    public class Reward
    {
        private ShopItemInfo rewardShopItem;
        private ShopBundleInfo rewardShopBundle;

        public int itemCount;
        public ItemRarities rarity;
        public ChestItemTypes itemType;

        /// <summary>
        /// True when neither lookup found anything; RewardID and RewardDisplayName assume that at
        /// least one did.
        /// </summary>
        public bool RewardIsNull
        {
            get { return rewardShopItem == null && rewardShopBundle == null; }
        }

        /// <summary>
        /// Prefers the shop item and falls back to the bundle.
        /// </summary>
        public string RewardID
        {
            get
            {
                if (rewardShopItem != null)
                {
                    return rewardShopItem.itemID;
                }
                return rewardShopBundle.itemID;
            }
        }

        public string RewardDisplayName
        {
            get
            {
                if (rewardShopItem != null)
                {
                    return rewardShopItem.displayName;
                }
                return rewardShopBundle.displayName;
            }
        }

        /// <summary>
        /// Holds the duplicate id passed in, and stays empty or null for a first-time item; despite
        /// the name it is a string, not a bool.
        /// </summary>
        public string isDuplicate = string.Empty;

        /// <summary>
        /// Resolves the id as a shop item first and only consults the bundle dictionary if that
        /// returns null.
        /// </summary>
        public Reward(string a_itemIDOrShopBundleID, string a_duplicateId)
        {
            rewardShopItem = Singleton<ShopItems>.Instance.GetShopItemInfo(a_itemIDOrShopBundleID);
            if (rewardShopItem == null)
            {
                rewardShopBundle = Singleton<ShopBundles>.Instance.bunldesDic[a_itemIDOrShopBundleID];
            }

            isDuplicate = a_duplicateId;

            string itemId = rewardShopItem != null ? rewardShopItem.itemID : rewardShopBundle.itemID;
            string itemClass = rewardShopItem != null ? rewardShopItem.itemClass : rewardShopBundle.itemClass;

            // Gem, power-gel, gem and coin ids take their count from the bundle's content amount;
            // other rewards keep an itemCount of 0.
            if (a_itemIDOrShopBundleID.StartsWith("GemPack"))
            {
                itemCount = Singleton<ShopBundles>.Instance.bunldesDic[a_itemIDOrShopBundleID].bundleContentAmount;
            }
            else if (a_itemIDOrShopBundleID.StartsWith("PowerGelPack"))
            {
                itemCount = Singleton<ShopBundles>.Instance.bunldesDic[a_itemIDOrShopBundleID].bundleContentAmount;
            }
            else if (a_itemIDOrShopBundleID.StartsWith("Gem_"))
            {
                itemCount = Singleton<ShopBundles>.Instance.bunldesDic[a_itemIDOrShopBundleID].bundleContentAmount;
            }
            else if (a_itemIDOrShopBundleID.StartsWith("Coin_"))
            {
                itemCount = Singleton<ShopBundles>.Instance.bunldesDic[a_itemIDOrShopBundleID].bundleContentAmount;
            }

            // A duplicate id decides the reward type when present, so a duplicate can show as the
            // type it was converted into.
            if (!string.IsNullOrEmpty(a_duplicateId))
            {
                itemType = ChestItemType(a_duplicateId);
            }
            else
            {
                itemType = ChestItemType(itemId);
            }

            // Rarity comes from the item class, compared case-insensitively. A null class means
            // Common, and an unrecognised class leaves the default value.
            if (itemClass != null)
            {
                switch (itemClass.ToLower())
                {
                    case "common":
                    rarity = ItemRarities.Common;
                    break;
                    case "rare":
                    rarity = ItemRarities.Rare;
                    break;
                    case "legendary":
                    rarity = ItemRarities.Legendary;
                    break;
                    case "mythic":
                    rarity = ItemRarities.Mythic;
                    break;
                }
            }
            else
            {
                rarity = ItemRarities.Common;
            }
        }

        /// <summary>
        /// Classifies by id prefix in order: gem packs and gem ids are Gems, then Coins, PowerGel
        /// and Rune, and any other prefix counts as Equipment.
        /// </summary>
        private ChestItemTypes ChestItemType(string itemID)
        {
            ChestItemTypes type;
            if (itemID.StartsWith("GemPack"))
            {
                type = ChestItemTypes.Gems;
            }
            else if (itemID.StartsWith("Gem_"))
            {
                type = ChestItemTypes.Gems;
            }
            else if (itemID.StartsWith("Coin_"))
            {
                type = ChestItemTypes.Coins;
            }
            else if (itemID.StartsWith("PowerGelPack"))
            {
                type = ChestItemTypes.PowerGel;
            }
            else if (itemID.StartsWith("RUNE"))
            {
                type = ChestItemTypes.Rune;
            }
            else
            {
                type = ChestItemTypes.Equipment;
            }
            return type;
        }
    }
}
