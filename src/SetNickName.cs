/*
 * Applies a submitted nickname, using the typed text or, when nothing was typed, the shown name.
 * Any name containing a listed word is replaced with asterisks, and the result is cut to eight
 * characters, saved, and pushed to the menu, profile and local player before the panel closes. On
 * first use the word list loads from Config/Mod.txt in StreamingAssets, and submission then runs
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Text.RegularExpressions;

public class SetNickName : MonoBehaviour
{
    [Header("setNickName")]
    [SerializeField] Text PlayerNameTxt;
    [SerializeField] Text showName;
    [SerializeField] InputField inputField;
    /// <summary>
    /// Static, so the list loads once and is shared by all instances; a loaded but empty file still
    /// yields one empty entry, which the check below skips.
    /// </summary>
    private static string[] limitArray;
    public void NameSubmitted()
    {
        if (limitArray == null || limitArray.Length == 0)
        {
            StartCoroutine(SubmitWhenLoaded(new WWW(Path.Combine(Path.Combine(Application.streamingAssetsPath, "Config"), "Mod.txt"))));
            return;
        }
        string nickName ="";
        if (string.IsNullOrEmpty(PlayerNameTxt.text.Trim()))
        {
            // When both texts are empty, nothing is saved and the panel stays open.
            nickName = showName.text.Trim();
        }
        else
        {
            Yodo1SdkManager.Instance.SwrveAnalyticsData("FirstRename.SuccessRenaming", null);
            nickName = PlayerNameTxt.text.Trim();
        }

        if (!string.IsNullOrEmpty(nickName))
        {
            foreach (string stt in limitArray)
            {
                if (!"".Equals(stt) && nickName.Contains(stt))
                {
                    nickName = "*******";
                }
            }

            if (nickName.Length > 8)
            {
                // Example: Alexander99 becomes Alexande; the seven-asterisk mask already fits.
                nickName = nickName.Substring(0, 8);
            }

            PlayerPrefs.SetString("name", nickName);
            OwnPlayerLevelIcon.UpdateNameDelegate(PlayerPrefs.GetString("name"));
            Menu.instance.OnUpdateName(nickName);
            PlayerNameTxt.text = nickName;
            SaveGameAccountInfo.Instance.DisplayName = nickName;
            inputField.text = SaveGameAccountInfo.Instance.DisplayName;
            PlayerController.localInstance.playerNameString = SaveGameAccountInfo.Instance.DisplayName;

            PanelManager.Instance.DisableScreen(PanelID.SetNickName);
        }

    }

    private System.Collections.IEnumerator SubmitWhenLoaded(WWW modFile)
    {
        yield return modFile;
        limitArray = Regex.Split(modFile.text, "、");
        NameSubmitted();
    }
}
