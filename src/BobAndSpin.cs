/*
 * Bobs and spins a target transform each frame. Its height follows a sine wave around its start
 * height plus heightOffset, and its yaw grows at spinRate degrees per second from a random
 * starting offset.
 */
using UnityEngine;

public class BobAndSpin : MonoBehaviour
{
	[SerializeField]
	private Transform targetTransform;

	[SerializeField]
	private float spinRate = 30f;
	[SerializeField]
	private float randomSpinOffsetRange;

	[SerializeField]
	private float bobRate = 1f;
	[SerializeField]
	private float bobHeight = 0.5f;
	[SerializeField]
	private float heightOffset = 1f;

	private Vector3 origPos;
	private Vector3 pos;
	private Vector3 rot;

	private void Start()
	{
		origPos = pos = targetTransform.position;
		rot = targetTransform.eulerAngles;
		// Adds a random yaw between 0 and randomSpinOffsetRange, so copies do not spin in step.
		rot.y += Random.Range(0f, randomSpinOffsetRange);
	}

	private void Update()
	{
		// Only y changes; x and z stay at the start position. With heightOffset 1 and bobHeight
		// 0.5, the target moves between 0.5 and 1.5 above its start.
		pos.y = origPos.y + heightOffset + Mathf.Sin(Time.time * bobRate) * bobHeight;
		targetTransform.position = pos;

		rot.y += spinRate * Time.deltaTime;
		targetTransform.eulerAngles = rot;
	}

	private void OnDrawGizmosSelected()
	{
		// Draws only in edit mode: a box as tall as the full bob range, centred on the offset
		// height.
		if (Application.isPlaying)
		{
			return;
		}

		Vector3 size = Vector3.one;
		size.y *= bobHeight * 2f;
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(targetTransform.position + Vector3.up * heightOffset, size);
	}
}
