/*
 * Closing the survey turns on the menu's first-battle tutorial prompt and its glow image.
 */
using UnityEngine;
using UnityEngine.UI;

public class SurveyPop : MonoBehaviour
{
    public void Close()
    {
        Menu.instance.firstBattleFTUE.SetActive(true);
        Menu.instance.firstBattleGlowImage.SetActive(true);
    }




}
