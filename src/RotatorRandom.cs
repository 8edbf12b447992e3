using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// This script can be attached to a 3d object and it will always be rotating
/// Attach ParticleSystem to pfxTarget in Inspector to play it with each random rotation
/// </summary>
public class RotatorRandom : MonoBehaviour
{
	// Speed of rotator 
	[SerializeField]
	private float minSpeed;
	[SerializeField]
	private float maxSpeed;
	
	// Vector will be moulitplied by speed and cause constant rotation
	[SerializeField]
	private Vector3 minVector;
	[SerializeField]
	private Vector3 maxVector;
	
	// use this bool if you want ur game objects w/this script to start a different/random angle
	[SerializeField]
	private bool randomOffset = false;
	
	[SerializeField]
	private float randomRotationDelay = 0.0f;
	private WaitForSeconds randomWait;
	
	private Transform myTrans;
	private Vector3 vector;
	
	private Vector3 newEulerAngle;
	
	// which coordinate system is going to be used
	[SerializeField]
	private Space space;
	
	/// <summary>
	/// Stays 0 unless randomRotationDelay &gt; 0 starts the coroutine, so there is no spin
	/// otherwise.
	/// </summary>
	private float speed;
	
	[SerializeField]
	private ParticleSystem pfxTarget;
	
	
	// Use this for initialization
	private void Awake() 
	{
		// Rolled once in Awake, so re-enabling keeps the same axis.
		vector = new Vector3( UnityEngine.Random.Range(minVector.x, maxVector.x),
							  UnityEngine.Random.Range(minVector.y, maxVector.y),
							  UnityEngine.Random.Range(minVector.z, maxVector.z));
	}
	
	
	private void OnEnable()
	{
		myTrans = this.transform;
		
		// offsets start angle
		if(randomOffset)
		{
			// Turns about a random axis by a whole number of degrees from 0 to 359.
			myTrans.Rotate(UnityEngine.Random.onUnitSphere * UnityEngine.Random.Range(0,360));
		}
		
		if(randomRotationDelay > 0.0f)
		{
			// Deactivating the GameObject stops this coroutine, and each enable starts it again.
			StartCoroutine(ResetRotation());
		}
	}
	
	
	private IEnumerator ResetRotation()
	{
		// Each pass rolls a new speed and orientation, plays the burst, then waits.
		while(true)
		{
			float tDelay = randomRotationDelay;
			speed = UnityEngine.Random.Range(minSpeed, maxSpeed);
			
			randomWait = new WaitForSeconds(tDelay);
			
			myTrans.Rotate(UnityEngine.Random.onUnitSphere * UnityEngine.Random.Range(0,360));
			
			// Unity's bool check skips a missing or destroyed system.
			if(pfxTarget) pfxTarget.Play();
			
			yield return randomWait;
		}
	}
	
	
	private void Update() 
	{
		// gameObj rotates in world space by default
		myTrans.Rotate( (vector * speed) * Time.deltaTime, space);
	}
}
