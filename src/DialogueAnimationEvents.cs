/*
 * Methods called from dialogue popup animation events. One closes the panel and runs the menu
 * popup's dismiss follow-ups, and the other refills the popup text mid-animation.
 */
using UnityEngine;

public class DialogueAnimationEvents : MonoBehaviour
{
    [SerializeField] private DialoguePopup dialoguePopup = null;

    public void DisablePanel()
    {
        PanelManager.Instance.DisableScreen(PanelID.DialoguePopup);

        //added for 3dui wardrobe elements
        if (MenuManager.instance && MenuManager.instance.dialoguePopup)
        {
            MenuManager.instance.dialoguePopup.OnDismissAnimationEvent();
        }
    }

    public void SwitchDialogueContents()
    {
        dialoguePopup.PopulateNow();
    }
}
