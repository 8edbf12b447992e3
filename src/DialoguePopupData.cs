using System.Collections.Generic;
using UnityEngine;
using dalratra;

/// <summary>
/// Reads from a config spreadsheet to get the data for the dialogue popup. Basically, if there is a part of tutorial we'd like to write out as dialogue, we put it in
/// this spreadsheet in the order that we'd like to see it presented
/// </summary>
public class DialoguePopupData : Singleton<DialoguePopupData>
{
    public class DialogueLine
    {
        /// <summary>
        /// Enum.Parse accepts only these names, so the sheet's Position cells may only contain
        /// "Default".
        /// </summary>
        public enum Positions
        {
            Default
        }

        public string character;
        public Positions position;
        public string title;
        public string body;

        public DialogueLine(string character, Positions position, string title, string body)
        {
            this.character = character;
            this.position = position;
            this.title = title;
            this.body = body;
        }
    }

    /// <summary>
    /// Lines keep sheet order, which is the order they are shown in.
    /// </summary>
    public List<DialogueLine> dialogueLines { get; private set; }
    private enum Column
    {
        Character,
        Position,
        EnglishTitle,
        EnglishBody,
        MAX
    }
    Config m_config;
    public void Load(bool a_forceUpdateFromGoogle)
    {
        m_config = new Config("YOUR_SPREADSHEET_ID", "DialoguePopupData");
        m_config.Load(a_forceUpdateFromGoogle);
        InitValues();
    }
    /// <summary>
    /// Initialize all the values from the config spreadhseet
    /// </summary>
    private void InitValues()
    {
        int rowCount = m_config.RowCount;
        dialogueLines = new List<DialogueLine>();

        // Row 0 is the header row and is skipped.
        for (int i = 1; i < rowCount; i++)
        {
            string character = m_config.GetString(i, Column.Character);
            // Enum.Parse throws on an empty or unknown Position cell, and matching is
            // case-sensitive. One bad cell aborts the whole load.
            DialogueLine.Positions position = (DialogueLine.Positions)System.Enum.Parse(typeof(DialogueLine.Positions), m_config.GetString(i, Column.Position));
            string englishTitle = m_config.GetString(i, Column.EnglishTitle);
            string englishBody = m_config.GetString(i, Column.EnglishBody);
            dialogueLines.Add(new DialogueLine(character, position, englishTitle, englishBody));
        }
    }
}
