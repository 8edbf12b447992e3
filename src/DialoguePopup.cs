/*
 * Shows one dialogue line, picked by CSV row number, in the dialogue panel, and records for each
 * row that it was dismissed. ShowDialogue stores the row, fills the texts and adjusts the dismiss
 * controls. It then either opens the panel or, if the panel is already open, triggers a switch
 * animation whose event calls PopulateNow again. DismissDialogue saves the shown flag, plays the
 * out animation and runs the caller's callback. The panel itself is closed by an animation event
 * that then calls OnDismissAnimationEvent.
 */
using dalratra;
using UnityEngine;
using UnityEngine.UI;

public class DialoguePopup : MonoBehaviour
{
    /// <summary>
    /// The row number is appended to this key prefix, and a non-zero stored value means that row
    /// was dismissed before.
    /// </summary>
    public const string playerPrefsKey = "DialoguePopupShown_";

    [Header("Hierarchy")]
    [SerializeField] private Animator dialogueAnimator = null;
    [SerializeField] private Animator darkenatorAnimator = null;
    [SerializeField] private CanvasGroup darkenatorCG = null;
    [SerializeField] private Image portraitImage = null;
    [SerializeField] private Text dialogueTitleText = null;
    [SerializeField] private Text dialogueBodyText = null;
    [SerializeField] private GameObject[] enableWhenDismissable = null;

    [Header("Animations")]
    [SerializeField] string animTriggerSwitch = "Switch";
    [SerializeField] string animTriggerDisable = "Out";
    [SerializeField] string animTriggerHold = "Hold";

    int currentCSVRowNo = 0;
    /// <summary>
    /// This is null until the first show, so the dismiss controls are always set on the first call
    /// and afterwards only when the requested state changes.
    /// </summary>
    bool? lastShownDismissButton = null;
    System.Action onDismiss;

    internal bool showForce5v5PopupOnDismiss;
    internal bool showEquipPopupOnDismiss;



    public void ShowDialogue(int a_csvRowNo,
        bool a_onlyIfNotAlreadyShown,
        bool a_showDismissButton,
        System.Action a_onDismiss = null,
        bool a_forceNoAnim = false)
    {
        //we've already shown it, don't do anything
        if (a_onlyIfNotAlreadyShown && PlayfabPrefs.GetInt(playerPrefsKey + a_csvRowNo, 0) != 0)
        {
            return;
        }

        currentCSVRowNo = a_csvRowNo;
        PopulateNow();
        //if last shown dismiss button was same as the one we want, no need to do anything
        if (lastShownDismissButton == null || lastShownDismissButton != a_showDismissButton)
        {
            for (int i = 0; i < enableWhenDismissable.Length; i++)
            {
                enableWhenDismissable[i].SetActive(a_showDismissButton);
            }

            if (darkenatorAnimator) darkenatorAnimator.Play(a_showDismissButton ? "On" : "Off");
            //we're not waiting for alphas to change, so just set blocksRaycast
            if (darkenatorCG)
            {
                // Without a dismiss button the darkened background stops blocking raycasts, so
                // clicks reach the UI underneath.
                darkenatorCG.interactable = a_showDismissButton;
                darkenatorCG.blocksRaycasts = a_showDismissButton;
            }
            lastShownDismissButton = a_showDismissButton;

        }

      

        if (PanelManager.Instance.IsScreenEnabled(PanelID.DialoguePopup))
        {
            if (a_forceNoAnim) PopulateNow();
            else dialogueAnimator.SetTrigger(animTriggerSwitch);
        }
        else
        {
            
            PopulateNow();
            PanelManager.Instance.EnableScreen(PanelID.DialoguePopup);
        }

        AudioController.Play("UI_DialoguePopup");
        // Any callback from an earlier call is replaced, even when a_onDismiss is null.
        onDismiss = a_onDismiss;
    }

    public void PopulateNow()
    {
        // Row 2 is the first dialogue line (index 0), and rows below 2 or past the end of the data
        // throw.
        int index = currentCSVRowNo - 2;
        if (index < 0 || index >= DialoguePopupData.Instance.dialogueLines.Count)
        {
            throw new UnityException("Can't show dialogue row " + currentCSVRowNo + ", CSV data only has " + DialoguePopupData.Instance.dialogueLines.Count + " rows of dialogue (excluding the header row)");
        }

        DialoguePopupData.DialogueLine dialogue = DialoguePopupData.Instance.dialogueLines[index];

        dialogueTitleText.text = dialogue.title;
        dialogueBodyText.text = dialogue.body;

    }

    public void DismissDialogue()
    {
        // The flag is stored under the current row, so a later ShowDialogue with
        // a_onlyIfNotAlreadyShown returns early for this row.
        PlayfabPrefs.SetInt(playerPrefsKey + currentCSVRowNo, 1, true);
        PlayfabPrefs.SaveToPlayfab();

        dialogueAnimator.SetTrigger(animTriggerDisable);

        AudioController.Play("UI_DialoguePopup_Off");

        if (onDismiss != null)
        {
            onDismiss();
        }
    }

    public void RefreshDialogueText()
    {
    }

    public void OnDismissAnimationEvent()
    {
        // Each follow-up popup flag is cleared after use, so it fires only on the next dismiss.
        if (showForce5v5PopupOnDismiss)
        {
            if (Menu.instance && Menu.instance.force5v5FTUE) Menu.instance.force5v5FTUE.SetActive(true);
            showForce5v5PopupOnDismiss = false;
        }

        if (showEquipPopupOnDismiss && MenuManager.instance.equipMenu)
        {
            Menu.instance.switchToEquipFTUE.SetActive(true);
            showEquipPopupOnDismiss = false;
        }
    }
}
