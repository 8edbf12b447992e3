/*
 * Keeps a row of UI panels and slides between them. Each panel's RectTransform anchors sit at its
 * index minus currentPanelIndex, so the current panel fills 0 to 1 and its neighbours sit one unit
 * away on the anchor y axis. Each frame, Update reads a gesture from TouchGestures: a timed swipe
 * steps currentPanelIndex by one, a drag shifts all panels by offset, and a release with a
 * non-zero offset starts a settle. While scrolling, panels ease toward their slots and snap
 * exactly once close enough. SetCurrentPanel jumps to a panel by id and shows a blocker, which
 * Update hides near the end of the move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ScreenScroller : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static ScreenScroller Instance;

    public float screenMaxSwipeDuration = 0.5f;

    [Header("Scroll Speed")]
    public float scrollSpeed = 10;
    [SerializeField] PanelID startPanel;
    [SerializeField] TouchGestures touchGestures;

    /// <summary>
    /// True while panels ease toward their slots; cleared by the final snap in Update or when a
    /// drag starts.
    /// </summary>
    bool scrolling;
    TouchGestures.GestureTypes gesture;

    public int currentPanelIndex;
    public int previousPanelIndex;

    public int viewingIndex;
    [HideInInspector]
    public List<Panel> scrollPanelList;
    /// <summary>
    /// Cached in Awake at the same indices as scrollPanelList, so both must keep the same order and
    /// count.
    /// </summary>
    RectTransform[] scrollRectTransList;

    float swipeDurationCount;

    public float targetMinPosX = 0;

    /// <summary>
    /// Drag displacement in anchor units, added to every panel's slot while dragging; a non-zero
    /// value left after release triggers a settle back to the current panel.
    /// </summary>
    public float offset = 0;

    Vector2 anchorMin;
    Vector2 anchorMax;

    public bool scrollEnabled = true;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        gesture = TouchGestures.GestureTypes.None;
        targetMinPosX = 0;
        anchorMin = new Vector2(0,0);
        anchorMax = new Vector2(1, 1);
        // Sizes the cache from scrollPanelList, so the list must already be filled when Awake
        // runs.
        scrollRectTransList = new RectTransform[scrollPanelList.Count];
        for (int i = 0; i < scrollPanelList.Count; i++)
        {
            scrollRectTransList[i] = scrollPanelList[i].GetComponent<RectTransform>();
        }
    }

    private void Start()
    {
        StartCoroutine("LateStart");
    }

    private IEnumerator LateStart()
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < scrollPanelList.Count; i++)
        {
            PanelManager.Instance.EnableScreen(scrollPanelList[i].id);
        }
        SetCurrentPanel(startPanel);

        yield return new WaitForEndOfFrame();

        // Places the panels exactly, with no easing: with three panels and start index 1, their
        // anchor y ranges become -1..0, 0..1 and 1..2.
        for (int i = 0; i < scrollRectTransList.Length; i++)
        {
            targetMinPosX = i - currentPanelIndex;
            anchorMin.y = targetMinPosX;
            anchorMax.y = anchorMin.y + 1f;
            scrollRectTransList[i].anchorMin = anchorMin;
            scrollRectTransList[i].anchorMax = anchorMax;
        }
        
    }

    void Update()
    {
        // While the tutorial flag is set, the whole update is skipped, including easing, snapping
        // and OnValueChanged.
        if (SaveGameManager.showTutorial)
        {
            return;
        }

        //Calculations
        if (touchGestures)
        {
            gesture = touchGestures.UpdateGestures();
        }

        if (gesture != TouchGestures.GestureTypes.None)
        {
            if(scrollEnabled)
            {
                // A swipe counts only when touch-up came more than 0.02 seconds after touch-down;
                // otherwise only the Dragging case below is checked.
                if (touchGestures.touchDownTime + 0.02f < touchGestures.touchUpTime)
                {
                    if (gesture == TouchGestures.GestureTypes.SwipeRight)
                    {
                        // Swipe right goes back one panel and swipe left goes forward one; at
                        // either end the index stays and no scroll starts.
                        if(currentPanelIndex > 0)
                        {
                            currentPanelIndex--;
                            scrolling = true;
                        }
                    }
                    else if (gesture == TouchGestures.GestureTypes.SwipeLeft)
                    {
                        if (currentPanelIndex < (scrollPanelList.Count - 1))
                        {
                            currentPanelIndex++;
                            scrolling = true;
                        }
                    }
               
                }
                else if (gesture == TouchGestures.GestureTypes.Dragging)
                {
                    if (offset != 0)
                    {
                        // Dragging cancels any running settle, so the panels follow offset
                        // directly.
                        scrolling = false;
                        for (int i = 0, count = scrollRectTransList.Length; i < count; i++)
                        {
                            targetMinPosX = i - currentPanelIndex;

                            targetMinPosX += offset;
                            anchorMin.y = targetMinPosX;
                            anchorMax.y = targetMinPosX + 1;

                            scrollRectTransList[i].anchorMin = anchorMin;
                            scrollRectTransList[i].anchorMax = anchorMax;
                        }
                    }

                }
            }
            
        }
        else
        {
            // With no gesture, a leftover drag offset is dropped and a settle toward the current
            // panel begins.
            if (offset != 0)
            {
                offset = 0;
                scrolling = true;
            }
        }

        //Process
        if (scrolling)
        {
            for (int i = 0; i < scrollRectTransList.Length; i++)
            {
                offset = 0;
                targetMinPosX = i - currentPanelIndex;
                // At 60 frames per second with scrollSpeed 10, t is about 0.167, which SmoothStep
                // turns into about 0.074, so each frame covers roughly 7 percent of the remaining
                // gap.
                anchorMin.y = Mathf.SmoothStep(scrollRectTransList[i].anchorMin.y, targetMinPosX, Time.deltaTime * scrollSpeed);
                anchorMax.y = scrollRectTransList[i].anchorMin.y + 1;
                scrollRectTransList[i].anchorMin = anchorMin;
                scrollRectTransList[i].anchorMax = anchorMax;
            }


            // After the loop, anchorMin and targetMinPosX hold the last panel's values, so both
            // checks test only that panel.
            if (FastApproximately(anchorMin.y, targetMinPosX, 0.1f))
            {
                MenuManager.instance.fullScreenBlocker.SetActive(false);
            }

            // Within 0.001 the easing stops and every panel is set to its exact slot.
            if (FastApproximately(anchorMin.y, targetMinPosX, 0.001f))
            {
                scrolling = false;
                for (int i = 0; i < scrollRectTransList.Length; i++)
                {
                    offset = 0;
                    targetMinPosX = i - currentPanelIndex;
                    anchorMin.y = targetMinPosX;
                    anchorMax.y = targetMinPosX + 1;
                    scrollRectTransList[i].anchorMin = anchorMin;
                    scrollRectTransList[i].anchorMax = anchorMax;
                }
            }
        }

        // Runs every unpaused frame, but does work only when currentPanelIndex differs from
        // previousPanelIndex.
        OnValueChanged();
    }

    public void SetCurrentPanel(PanelID _id)
    {
        // There is no break, so with duplicate ids the last match wins; an unknown id leaves the
        // index unchanged but still starts a scroll.
        for (int i = 0; i < scrollPanelList.Count; i++)
        {
            if (scrollPanelList[i].id == _id)
            {
                currentPanelIndex = i;
            }
        }
        scrolling = true;
        // Update hides this again once the last panel is within 0.1 of its slot.
        MenuManager.instance.fullScreenBlocker.SetActive(true);

        if (_id == PanelID.Equipment)
        {
            if(PlayerProfile.GetIsInTutorialState(PlayerProfile.TutorialStates.HasClaimedChest))
            {
                MenuManager.instance.equipMenu.DisplayFirstItemEquipFTUE();
                Menu.instance.switchToEquipFTUE.SetActive(false);
            }
        }

    }

    public PanelID GetCurrentPanel()
    {
        // Throws when scrollPanelList is empty, because the List indexer rejects index 0.
        return scrollPanelList[currentPanelIndex].id;
    }

    public static bool FastApproximately(float a, float b, float threshold)
    {
        // Compares the absolute difference with threshold, inclusive: a = 0.95, b = 1 and
        // threshold 0.1 give 0.05, so the result is true.
        return ((a - b) < 0 ? ((a - b) * -1) : (a - b)) <= threshold;
    }

    public void OnValueChanged()
    {
        if (previousPanelIndex == currentPanelIndex)//no change
        {
            return;
        }



        OldValueChanges();//Do changes for the previous panel
        NewValueChanges();//Do changes for the new panel

    }

    void NewValueChanges()
    {
        switch (currentPanelIndex)//not sure if i should do these here, and not sure if these have to be respective to the panel that's active, but they should be fine if done here
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
        }

        // Recording the index here makes OnValueChanged return early on later frames until the
        // index changes again.
        previousPanelIndex = currentPanelIndex;

    }

    void OldValueChanges()
    {
        switch (currentPanelIndex)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
        }

    }

    public Panel GetScrollPanel(PanelID targetPanelID)
    {
        for (int i = 0; i < scrollPanelList.Count; i++)
        {
            if (scrollPanelList[i].id == targetPanelID)
            {
                return scrollPanelList[i];
            }
        }
        // Returns the first panel with a matching id, or null when none matches.
        return null;
    }
}
