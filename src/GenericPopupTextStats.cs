/*
 * Loads popup texts from the GenericPopupTextStats sheet into a static array and shows one of them
 * through the menu's popup controller. InitValues fills stats with a title, description and
 * confirm-button label per data row. DisplayPopupFromIndex wraps the chosen entry in a PopupInfo
 * with the caller's id and callbacks, then hands it to PopupOrQueue.
 */
using System.Collections.Generic;
using dalratra;
using UnityEngine;

public class GenericPopupTextStats : Singleton<GenericPopupTextStats>
{
    private enum Column
    {
        title,
        description,
        affirmativeButton,
        negativeButton,
        MAX
    }
    Config m_config;
    /// <summary>
    /// The array is static, so every instance and the popup display share the array filled by the
    /// most recent Load.
    /// </summary>
    public static GenericPopupTextStat[] stats;
    public void Load(bool a_forceUpdateFromGoogle)
    {
        m_config = new Config("YOUR_SPREADSHEET_ID", "GenericPopupTextStats");
        m_config.Load(a_forceUpdateFromGoogle);
        InitValues();
    }

    void InitValues()
    {
        List<GenericPopupTextStat> stat = new List<GenericPopupTextStat>();
        int totalRows = m_config.RowCount;

        // Row 0 is skipped, so array index 0 holds sheet row 1.
        for(int i = 1; i < totalRows; i++)
        {
            string title = m_config.GetString(i,Column.title);
            string description = m_config.GetString(i,Column.description);
            string affirmativeButton = m_config.GetString(i,Column.affirmativeButton);

            GenericPopupTextStat newStat = new GenericPopupTextStat(title,description,affirmativeButton);
            stat.Add(newStat);
        }

        stats = stat.ToArray();
    }

    public class GenericPopupTextStat
    {
        public string title;
        public string description;
        public string affirmativeButton;
        public GenericPopupTextStat(string title, string description, string affirmativeButton){
            this.title = title;
            this.description = description;
            this.affirmativeButton = affirmativeButton;
        }
    }

    /// <summary>
    /// Display generic popup from database
    /// </summary>
    public void DisplayPopupFromIndex(
        int a_index, 
        PopupWindowContainer.PopupIDs a_id,
        System.Action a_confirmPopup = null,
        System.Action a_cancelPopup = null){
            // Indexes the static array directly. Calling before any Load throws
            // NullReferenceException, and an index at or past stats.Length throws
            // IndexOutOfRangeException. Index 2 shows sheet row 3.
            GenericPopupTextStats.GenericPopupTextStat statData = GenericPopupTextStats.stats[a_index];
            PopupMessageBase.PopupInfo popupRewarded = new PopupMessageBase.PopupInfo(
                statData.title,
                null,
                statData.description,
                statData.affirmativeButton,
                a_id, //id
                a_confirmPopup,//confirm function
                a_cancelPopup,//cancel function
                null);
            // PopupOrQueue receives the built info; the second and last PopupInfo arguments are
            // passed as null.
            MenuManager.instance.popupController.PopupOrQueue(popupRewarded);
        }
}
