using UnityEngine;

/// <summary>
/// Named colours that UnityEngine.Color does not provide.
/// </summary>
public static class Colors
{
	public static readonly Color Orange = new Color(1f, 0.5f, 0f);
	public static readonly Color Gold = new Color(1f, 0.84f, 0f);
	public static readonly Color Silver = new Color(0.75f, 0.75f, 0.75f);
}
