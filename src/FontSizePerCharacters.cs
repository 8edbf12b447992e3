using System;

/// <summary>
/// The font size used for placement numbers of at least characterNumber characters.
/// </summary>
[Serializable]
public class FontSizePerCharacters
{
    public int characterNumber;
    public int fontSize;
}
