/*
 * Holds the inspector settings for showing one dialogue row: when to show it, whether to repeat
 * it, and the dismissal and animation options.
 */
using dalratra;
using UnityEngine;

public class DialogueNotifier : MonoBehaviour
{
    private enum ReShowTypes
    {
        ShowOnceOnly,
        ShowEveryTime,
    }

    private enum WhenToShowTypes
    {
        ManualControl,
        ShowOnEnable,
        ShowOnEnablesAfterStart,
    }

    [SerializeField] private WhenToShowTypes whenToShow = WhenToShowTypes.ShowOnEnablesAfterStart;
    [SerializeField] private ReShowTypes showAgain = ReShowTypes.ShowOnceOnly;
    [SerializeField] private bool dismissDialogueOnExit = false;
    [SerializeField] private bool forceNoAnim = false;
    private bool readyToShowPostStartEnabledPopups = false;

    /// <summary>
    /// Row numbers start at 2 because DialoguePopup maps row 2 to the first dialogue line, with the
    /// CSV header being row 1.
    /// </summary>
    [Range(2, 9999)] [SerializeField] int csvRowNo = 2;
    [SerializeField] bool showDismissButton = true;

    public void ShowIfNecessary()
    {
    }
}
