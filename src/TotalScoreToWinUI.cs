/*
 * On start, shows the game mode's score to win in the sibling Text, or hides itself when that
 * score is zero or below.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TotalScoreToWinUI : MonoBehaviour
{
    private void Start()
    {
        int scoreToWin = GameModeManager.instance.GetScoreToWin();

        if (scoreToWin > 0)
        {
            GetComponent<Text>().text = scoreToWin.ToString();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
