/*
 * Shows first-time screens one at a time: on enable it activates the first sub-screen not yet
 * marked as shown in PlayfabPrefs and hides the rest, or hides the whole hierarchy once all are
 * done. FTUEComplete marks the current screen as shown, saves and hides it.
 */
using UnityEngine;

public class SimpleFTUE : MonoBehaviour
{
    [SerializeField]
    private GameObject ftueHierarchy;

    [SerializeField]
    private GameObject[] ftueSubScreens;

    private GameObject currentFTUEScreen;

    private void OnEnable()
    {
        if (ftueHierarchy != null)
            CheckForNextFTUE();
    }

    private void CheckForNextFTUE()
    {
        currentFTUEScreen = null;

        for (int i = 0; i < ftueSubScreens.Length; ++i)
        {
            GameObject subScreen = ftueSubScreens[i];

            // Only the first unshown screen in array order is picked; later unshown ones stay off.
            if (currentFTUEScreen == null && PlayfabPrefs.GetInt(GetPlayerPrefsKey(subScreen), 0) == 0)          //  Test using playfab prefs
            {
                subScreen.SetActive(true);
                currentFTUEScreen = subScreen;
            }
            else
            {
                subScreen.SetActive(false);
            }
        }

        //          if there's no currentFTUESubScreen, deactivate the whole thing
        ftueHierarchy.SetActive(currentFTUEScreen != null);
    }

    private string GetPlayerPrefsKey(GameObject _ftueScreen)
    {
        // Example: parent Shop, object Tips, screen Step1 give SimpleFTUE_Shown_Shop/Tips/Step1;
        // renaming any of them makes the screen count as unshown again.
        return "SimpleFTUE_Shown_" + transform.parent.name + "/" + gameObject.name + "/" + _ftueScreen.name;
    }

    public void FTUEComplete()
    {
        if (currentFTUEScreen == null)
        {
            throw new UnityException("currentFTUEScreen is null - FTUE screen was not enabled");            
        }

        PlayfabPrefs.SetInt(GetPlayerPrefsKey(currentFTUEScreen), 1, true);
        PlayfabPrefs.SaveToPlayfab();

        ftueHierarchy.SetActive(false);
        currentFTUEScreen.SetActive(false);
        currentFTUEScreen = null;
    }

    public void RestartFTUEAnimIfNecessary()
    {
        if (currentFTUEScreen != null)
        {
            Animator anim = currentFTUEScreen.GetComponentInChildren<Animator>();
            if (anim != null)
            {
                // Switching the animator's object off and back on resets its animation to play
                // from the start.
                anim.gameObject.SetActive(false);
                anim.gameObject.SetActive(true);
            }
        }
    }
}
