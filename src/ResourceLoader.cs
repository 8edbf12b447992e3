using UnityEngine;

/// <summary>
/// Loads assets by path from Resources.
/// </summary>
public static class ResourceLoader
{
	public static T Load<T>(string _path) where T : Object
	{
		return Resources.Load<T>(_path);
	}
}
