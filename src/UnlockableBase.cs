using System;

/// <summary>
/// An unlockable item of the global settings. The id ("HAT_...", "COLOR_...") is its catalog id.
/// </summary>
[Serializable]
public class UnlockableBase
{
    public string id;
}
