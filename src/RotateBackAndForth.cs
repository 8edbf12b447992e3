using UnityEngine;
using System.Collections;

/// <summary>
/// This script can rotates back and forth.
/// Attach it to a GameObject (e.g. a halo) and use it as an animation.
/// </summary>
public class RotateBackAndForth : MonoBehaviour
{
	[SerializeField]
	private float speed = 1.0f;
	[SerializeField]
	private float swivelAmount = 10;
	
	private Vector3 origEulerAngles;
	private float currentValue;
	private Vector3 currentSwivel;
	private bool readyToSwivel;
	
	private void OnEnable()
	{
		readyToSwivel = false;
		StartCoroutine(DelayedStartRotate());
	}
	
	private IEnumerator DelayedStartRotate()
	{
		// Waiting one frame makes any rotation set on the enabling frame the swivel base.
		yield return null;
		
		origEulerAngles = this.transform.localEulerAngles;
		
		// A random start phase keeps several instances out of step.
		currentValue = UnityEngine.Random.Range(0.0f, swivelAmount);
		currentSwivel = Helpers.Vec3Zero;
		
		readyToSwivel = true;
	}
	
	// Update is called once per frame
	private void Update () 
	{
		if(readyToSwivel)
		{
			// Y swings by plus or minus swivelAmount degrees; one cycle takes 2π/speed, about 6.3
			// s at speed 1.
			currentSwivel.y = Mathf.Sin(currentValue) * swivelAmount;
			
			transform.localEulerAngles = origEulerAngles + currentSwivel;
			currentValue += speed * Time.deltaTime;
		}
	}
}
