using UnityEngine;

/// <summary>
/// This script can be attached to a 3d object and it will always be rotating
/// </summary>
public class Rotator : MonoBehaviour
{
    // Speed of rotator 
    [SerializeField]
    private float speed;
	
	// Vector will be moulitplied by speed and cause constant rotation
	[SerializeField]
	private Vector3 vector;
	
	// use this bool if you want ur game objects w/this script to start a different/random angle
	[SerializeField]
	private bool randomOffset = false;
	
	private Transform myTrans;
	
	private Vector3 newEulerAngle;
	
	// which coordinate system is going to be used
	[SerializeField]
	private Space space;

	//-----------------------------------------------------------------
	
	// Use this for initialization
	private void Start() 
	{
		// Update turns vector * speed degrees per second, so (0,1,0) at speed 90 makes a full turn
		// every 4 s.
		myTrans = this.transform;
		
		// offsets start angle
		if(randomOffset)
		{
			// The int Range gives a whole number from 0 to 359, so vector (0,1,0) starts up to 359
			// degrees about y.
			myTrans.Rotate(vector * Random.Range(0,360));
		}
	}

	// Update is called once per frame
	private void Update() 
	{
		// gameObj rotates in world space by default
		myTrans.Rotate( (vector * speed) * Time.deltaTime, space);
	}
}
