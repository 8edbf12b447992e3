/*
 * Each late frame, orbits a hand and a stick around their targets about the z axis at 100 degrees
 * per second; a virtual stick drag deactivates this object.
 */
using UnityEngine;

public class Rotate_test : MonoBehaviour {

    [SerializeField]
    private Transform targetHand;

    [SerializeField]
    private Transform targetStick;

    [SerializeField]
    private Transform target;

    [SerializeField]
    private Transform Sticktarget;

	void LateUpdate () {

		targetHand.RotateAround(target.position, Vector3.forward, 100 * Time.deltaTime);
        // RotateAround also turns the hand, so its rotation is reset to keep it upright.
        targetHand.transform.rotation = Quaternion.identity;
        targetStick.RotateAround(Sticktarget.position, Vector3.forward, 100 * Time.deltaTime);

    }

    private void OnEnable()
    {
        VirtualStick.OnDragCallback += () =>
        {
            gameObject.SetActive(false);
        };
    }

    private void OnDisable()
    {
        // Assigning null drops every handler on the callback, not only this one.
        VirtualStick.OnDragCallback = null;
    }

 
}
