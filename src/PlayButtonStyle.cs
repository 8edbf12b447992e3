/*
 * Per-mode look for the play button, picked by m_modeTyoe: a text key, a background and three
 * colours.
 */
using UnityEngine;

[System.Serializable]
public class PlayButtonStyle
{
    public string m_modeDesKey;

    public GameModeManager.GameMode m_modeTyoe;

    public Sprite m_modeBackground;

    public Color m_modeTitleColor;

    public Color m_modeTitleOutlineColor;

    public Color m_modeDesColor;
}
