/*
 * Thin wrappers for playing UI sounds: each named method plays one fixed AudioController entry,
 * and PlayCustomSound plays whatever entry name it is given.
 */
using UnityEngine;

public class UIAudioTrigger : MonoBehaviour
{
    #region Methods (5) 

    public void PlayCustomSound(string clip)
    {
        AudioController.Play(clip);
    }

    // Public Methods (5) 

    public void PlaySelect()
    {
        AudioController.Play("UI_Select");
    }

    public void PlayBack()
    {
        AudioController.Play("UI_Back");
    }

    public void PlaySelectItem()
    {
        AudioController.Play("UI_SelectItem");
    }

    public void PlaySelectTab()
    {
        AudioController.Play("UI_SelectTab");
    }

    public void PlaySelectAbility()
    {
        AudioController.Play("UI_SelectAbility");
    }

    #endregion Methods 
}
