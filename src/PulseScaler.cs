using UnityEngine;

/// <summary>
/// Scales game object slowly from biggest to smallest and repeats for a nice pulse effect
/// </summary>
public class PulseScaler : MonoBehaviour
{
	[SerializeField]
	private float speed = 5.0f;
	[SerializeField]
	private float scaleMult = 1.1f;
	
	private Transform myTrans;
	private Vector3 origScale;
	private Vector3 scaleDiff;
	private float progress;
	
	private void Start()
	{
		myTrans = this.transform;
		origScale = myTrans.localScale;
		
		scaleDiff = Helpers.Vec3One * scaleMult - origScale;
	}
	
	private void Update()
	{
		progress += speed * Time.deltaTime;
		// Sin runs from -1 to 1, so scale swings between origScale - scaleDiff and origScale +
		// scaleDiff; one cycle takes 2π/speed, about 1.26 s at speed 5.
		myTrans.localScale = origScale + Mathf.Sin(progress) * scaleDiff;
	}
}
