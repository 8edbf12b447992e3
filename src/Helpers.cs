using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Shared small helpers. The ground plane is x/z, so a Vector2 (x, y) stands for the world point
/// (x, 0, y).
/// </summary>
public static class Helpers
{
	public static readonly Vector3 Vec3Zero = Vector3.zero;
	public static readonly Vector3 Vec3One = Vector3.one;
	public static readonly Vector2 Vec2Zero = Vector2.zero;

	public static readonly object[] emptyObjectArray = new object[0];

	/// <summary>
	/// Destroys every child of the transform; the transform itself stays.
	/// </summary>
	public static void RemoveAllChildren(this Transform _parent)
	{
		for (int i = _parent.childCount - 1; i >= 0; i--)
		{
			UnityEngine.Object.Destroy(_parent.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Puts the object's children, at every depth, on the layer; with _includeSelf false the object
	/// keeps its own layer.
	/// </summary>
	public static void SetLayerRecursively(GameObject _object, int _layer, bool _includeSelf = true)
	{
		if (_includeSelf)
		{
			_object.layer = _layer;
		}
		foreach (Transform child in _object.transform)
		{
			SetLayerRecursively(child.gameObject, _layer, true);
		}
	}

	/// <summary>
	/// Parents the child and resets its local position, rotation and scale.
	/// </summary>
	public static void ParentAndResetTransform(Transform _child, Transform _parent)
	{
		_child.SetParent(_parent, false);
		_child.localPosition = Vector3.zero;
		_child.localRotation = Quaternion.identity;
		_child.localScale = Vector3.one;
	}

	public static bool ArrayContains<T>(T[] _array, T _value)
	{
		int index;
		return ArrayContains(_array, _value, out index);
	}

	/// <summary>
	/// The index is that of the first match, or -1 when there is none.
	/// </summary>
	public static bool ArrayContains<T>(T[] _array, T _value, out int _index)
	{
		_index = Array.IndexOf(_array, _value);
		return _index >= 0;
	}

	/// <summary>
	/// The hierarchy path of the transform, e.g. "Root/Child/Leaf".
	/// </summary>
	public static string GetFullName(this Transform _transform)
	{
		if (_transform.parent == null)
		{
			return _transform.name;
		}
		return GetFullName(_transform.parent) + "/" + _transform.name;
	}

	public static Vector3 RemoveYComponent(this Vector3 _vector)
	{
		return new Vector3(_vector.x, 0f, _vector.z);
	}

	public static Vector2 Vec3To2(Vector3 _vector)
	{
		return new Vector2(_vector.x, _vector.z);
	}

	public static Vector3 Vec2To3(Vector2 _vector)
	{
		return new Vector3(_vector.x, 0f, _vector.y);
	}

	/// <summary>
	/// The world point as seen by the main camera, in the centred coordinates of the HUD canvas.
	/// </summary>
	public static Vector2 WorldToCanvas(Vector3 _worldPosition)
	{
		return VirtualStick.ViewportToCanvas(Camera.main.WorldToViewportPoint(_worldPosition));
	}

	/// <summary>
	/// The screen rectangle the RectTransform covers.
	/// </summary>
	public static Rect RectTransformToScreenSpace(RectTransform _transform)
	{
		float width = _transform.sizeDelta.x * _transform.lossyScale.x;
		float height = _transform.sizeDelta.y * _transform.lossyScale.y;
		return new Rect(_transform.position.x - width * 0.5f, _transform.position.y - height * 0.5f, width, height);
	}

	/// <summary>
	/// Everything the main camera's ray through the screen point passes through.
	/// </summary>
	public static RaycastHit[] CheckForTouchingGameObject(Vector3 _screenPosition)
	{
		return Physics.RaycastAll(Camera.main.ScreenPointToRay(_screenPosition));
	}

	/// <summary>
	/// A new dictionary with the entries of both; on a shared key the second one's value wins.
	/// </summary>
	public static Dictionary<TKey, TValue> MergeDictionaries<TKey, TValue>(Dictionary<TKey, TValue> _first, Dictionary<TKey, TValue> _second)
	{
		Dictionary<TKey, TValue> merged = new Dictionary<TKey, TValue>(_first);
		foreach (KeyValuePair<TKey, TValue> entry in _second)
		{
			merged[entry.Key] = entry.Value;
		}
		return merged;
	}

	public static T ParseEnum<T>(string _value)
	{
		return (T)Enum.Parse(typeof(T), _value);
	}

	/// <summary>
	/// TimeToString and StringToTime round-trip a time exactly, whatever the device culture.
	/// </summary>
	public static string TimeToString(DateTime _time)
	{
		return _time.ToString("o", CultureInfo.InvariantCulture);
	}

	public static DateTime StringToTime(string _time)
	{
		return DateTime.Parse(_time, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
	}
}
