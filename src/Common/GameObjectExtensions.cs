using UnityEngine;

namespace Common
{
	/// <summary>
	/// Extension forms of Helpers for GameObject.
	/// </summary>
	public static class GameObjectExtensions
	{
		public static void SetLayerRecursively(this GameObject _object, int _layer, bool _includeSelf = true)
		{
			Helpers.SetLayerRecursively(_object, _layer, _includeSelf);
		}
	}
}
