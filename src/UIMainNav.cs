/*
 * Marks one main navigation button as selected for a panel id: that button becomes
 * non-interactable with its animator's Selected flag set, and the others get the reverse. Each
 * frame an arrow slides along x toward that button. Enabling reapplies the last highlight and,
 * until the HasPlayedTutorial stat reaches 4, hides each button's FTUE objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainNav : MonoBehaviour
{
    public static UIMainNav Instance;
    [SerializeField] float arrowSlideSpeed = 10;
    private PanelID highlightedButton = PanelID.MainMenu;

    // This should not longer be referenced directly.
    [SerializeField]
    public UIMainNavButton[] mainNavButtons;

    [SerializeField] RectTransform arrowRectTrans;

    int currentHighlightIndex;

    Vector3 arrowPos;

    public GameObject notificationMarker;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        // Captured once, so the arrow keeps its starting y and z and Update changes only x.
        arrowPos = arrowRectTrans.position;
    }

    private void OnEnable()
    {
        SetButtonHighlighted(highlightedButton);
        if (PlayerProfile.GetStatInt(PlayerProfileStats.HasPlayedTutorial, 0) < 4)
        {
            for (int i = 0; i < mainNavButtons.Length; i++)
            {
                for (int j = 0; j < mainNavButtons[i].objectsToDisableForFTUE.Length; j++)
                {
                    mainNavButtons[i].objectsToDisableForFTUE[j].SetActive(false);
                }
            }
        }
    }

    
    public void SetButtonHighlighted(PanelID _id)
    {
        bool shouldShowArrow = false;
        for (int i = 0; i < mainNavButtons.Length; i++)
        {
            if (mainNavButtons[i].targetPanelID == _id)
            {
                // With duplicate ids the last match wins; with none, the arrow is hidden and the
                // index keeps its previous value.
                currentHighlightIndex = i;
                shouldShowArrow = true;
            }
            mainNavButtons[i].button.interactable = (mainNavButtons[i].targetPanelID != _id) ? true : false;
            mainNavButtons[i].button.animator.SetBool("Selected", (mainNavButtons[i].targetPanelID == _id) ? true : false);
        }
        arrowRectTrans.gameObject.SetActive(shouldShowArrow);
        highlightedButton = _id;
    }

    public void Update()
    {
        // At 60 frames per second with speed 10, the arrow covers about 7 percent of the remaining
        // distance each frame.
        arrowPos.x = Mathf.SmoothStep(arrowRectTrans.position.x, mainNavButtons[currentHighlightIndex].transform.position.x, Time.deltaTime * arrowSlideSpeed);
        arrowRectTrans.position = arrowPos;
    }
}
