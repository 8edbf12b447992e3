using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Display Unity debug messages on screen
/// </summary>
public class DebugConsole : MonoBehaviour
{
    /// <summary>
    /// One line of console output. A message with several lines is split into several of these
    /// before it is stored.
    /// </summary>
    public class DebugLogEntry
    {
        public DebugLogEntry(string _message, LogTypes _logType)
        {
            this.message = _message;
            this.logType = _logType;
        }

        public string message;
        public LogTypes logType;
    }
    public enum LogTypes
    {
        Regular = 0,
        Warning = 1,
        Error = 2
    }
    private List<DebugLogEntry> m_entries = new List<DebugLogEntry>();
    /// <summary>
    /// Sized from the screen when the component is created. A later change of resolution or
    /// orientation does not resize it.
    /// </summary>
    private Rect m_rect = new Rect(PaddingX,
                                    PaddingY,
                                    Screen.width - 2 * PaddingX,
                                    Screen.height - 2 * PaddingY);

    private const float PaddingX = 10f;
    private const float PaddingY = 10f;
    private const float SpacingY = 0f; //space between lines
    private const int FontSize = 50; //font size of console text
    private int m_maxCount;
    private float m_lineHeight;
    private GUIStyle m_fpsLabelStyle;
    
    /// <summary>
    /// Make the DebugConsole a singleton
    /// </summary>
    private static DebugConsole s_instance;
    /// <summary>
    /// Reading this creates a console object when none exists, so logging needs no scene setup.
    /// </summary>
    private static DebugConsole instance
    {
        get
        {
            EnsureInstance();
            return s_instance;
        }
    }

    /// <summary>
    /// Makes sure there is an instance of the DebugConsole within the scene
    /// - a new empty game object with a DebugConsole component will be created if there is no instance
    /// </summary>
    public static void EnsureInstance()
    {
        if (s_instance == null)
        {
            s_instance = FindObjectOfType(typeof(DebugConsole)) as DebugConsole;
            if (s_instance == null)
            {
                // AddComponent runs Awake at once, and Awake is what assigns s_instance here.
                GameObject obj = new GameObject("DebugConsole");
                obj.AddComponent<DebugConsole>();
                DontDestroyOnLoad(obj);
            }
        }
    }


    /// <summary>
    /// Remove entries which are over the height of the screen
    /// </summary>
    private void Prune()
    {
        // Drops the oldest entries first and keeps the newest m_maxCount lines.
        if (m_entries.Count > m_maxCount)
        {
            m_entries.RemoveRange(0, (m_entries.Count - m_maxCount));
        }
    }
    /// <summary>
    /// Clear console entries
    /// </summary>
    private void ClearEntries()
    {
        m_entries.Clear();
    }
    /// <summary>
    /// Split message into multiple entries if \n is found
    /// </summary>
    /// <param name="entry">The entry to add</param>
    private void AddEntry(DebugLogEntry entry)
    {
        // Each piece keeps the original log type. A trailing newline adds an extra empty entry.
        if (entry.message.Contains("\n"))
        {
            string[] strings = entry.message.Split('\n');
            foreach (string str in strings)
            {
                DebugLogEntry newEntry = new DebugLogEntry(str, entry.logType);
                m_entries.Add(newEntry);
            }
        }
        else
        {
            m_entries.Add(entry);
        }
    }




    /// <summary>
    /// Static method to allow logging a message in the same way as Debug.Log
    /// </summary>
    /// <param name="entry">The entry to add</param>
    private static void Log(DebugLogEntry entry)
    {
        // While the DebugConsole flag is off, logging does nothing and no console object is
        // created.
        if (Yodo1OnlineManager.DebugConsole)
            instance.AddEntry(entry);
    }

    /// <summary>
    /// Static method to allow logging a message in the same way as Debug.Log
    /// </summary>
    /// <param name="message">The message to add</param>
    public static void Log(string message, LogTypes logType = LogTypes.Regular)
    {
        Log(new DebugLogEntry(message, logType));
    }
    public static void LogWarning(string message)
    {
        Log(message, LogTypes.Warning);
    }
    public static void LogError(string message)
    {
        Log(message, LogTypes.Error);
    }
    /// <summary>
    /// Static method to allow clearing entries in the console
    /// </summary>
    public static void Clear()
    {
        if (Yodo1OnlineManager.DebugConsole)
            instance.ClearEntries();
    }
    /// <summary>
    /// Stop the console from being destroyed (if necessary)
    /// </summary>
    public static void DontDestroyOnLoad()
    {
        if (Yodo1OnlineManager.DebugConsole)
            DontDestroyOnLoad(instance.gameObject);
    }
    /// <summary>
    /// Unity's Awake function
    /// - initialises singleton
    /// </summary>
    void Awake()
    {
        if (Yodo1OnlineManager.DebugConsole)
        {
            // A second console destroys only its component and leaves its GameObject in place.
            if (s_instance != null)
            {
                Destroy(this);
                return;
            }
            s_instance = this;
        }
        else
        {
            // With the flag off, every console component removes itself at startup.
            Destroy(this);
            return;
        }
    }
    /// <summary>
    /// Unity's OnGUI function
    /// - renders the entries at the top left of the screen
    /// </summary>
    private void OnGUI()
    {
        if (Yodo1OnlineManager.DebugConsole)
        {
            // Built here because GUI.skin can only be read inside OnGUI.
            if (m_fpsLabelStyle == null)
                m_fpsLabelStyle = new GUIStyle(GUI.skin.label) {fontSize = FontSize };
            
            if (m_entries.Count == 0)
                return;
            
            // Measured once, from the first entry, with the same 50-point style used to draw the
            // lines. For example, a screen 1080 high with a line height of 50 gives (1080
            // - 20) / 50 = 21 lines.
            if (m_lineHeight == 0f) //only calculate this once
                m_lineHeight = m_fpsLabelStyle.CalcHeight(new GUIContent(m_entries[0].message), m_rect.width);
            if (m_maxCount == 0) //only calculate this once
                m_maxCount = (int)((Screen.height - (2 * PaddingY)) / (m_lineHeight + SpacingY));
            
            // Pruning happens only at draw time, so entries pile up without limit between GUI
            // calls.
            Prune();
            
            // Reset on every call because OnGUI runs several times per frame and the rect is a
            // field.
            m_rect.y = PaddingY;
            //cycle through lines and print them:
            for (int i = 0; i < m_entries.Count; i++)
            {
                DebugLogEntry entry = m_entries[i];
                switch (entry.logType)
                {
                    case LogTypes.Regular:
                        GUI.color = Color.white;
                        break;
                    case LogTypes.Warning:
                        GUI.color = Color.yellow;
                        break;
                    case LogTypes.Error:
                        GUI.color = Color.red;
                        break;
                }

                GUI.Label(m_rect, entry.message, m_fpsLabelStyle);
                // Steps down by FontSize, while the line limit uses m_lineHeight.
                m_rect.y += (FontSize);
            }
        }
    }
}

/// <summary>
/// Sends messages to the Unity console, to the on-screen console, or nowhere, by the type given at
/// construction.
/// </summary>
public class DebugLogging
{
    public enum DebugTypes { None,  Console, ConsoleErrorsOnly, OnScreen };

    DebugTypes DebugType;
    public DebugLogging(DebugTypes debugType)
    {
        DebugType = debugType;
    }
    public void Log(string message)
    {
        // None and ConsoleErrorsOnly drop regular messages.
        switch (DebugType)
        {
            case DebugTypes.Console:
                Debug.Log(message);
                break;
            case DebugTypes.OnScreen:
                DebugConsole.Log(message);
                break;
        }
    }
    public void LogWarning(string message)
    {
        switch (DebugType)
        {
            case DebugTypes.Console:
                Debug.LogWarning(message);
                break;
            case DebugTypes.OnScreen:
                DebugConsole.LogWarning(message);
                break;
            // ConsoleErrorsOnly passes warnings through as well as errors.
            case DebugTypes.ConsoleErrorsOnly:
                Debug.LogWarning(message);
                break;
        }
    }
    public void LogError(string message)
    {
        switch (DebugType)
        {
            case DebugTypes.Console:
                Debug.LogError(message);
                break;
            case DebugTypes.OnScreen:
                DebugConsole.LogError(message);
                break;
            case DebugTypes.ConsoleErrorsOnly:
                Debug.LogError(message);
                break;
        }
    }

}
