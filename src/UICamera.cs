/*
 * Publishes this object's Camera in a static field during Awake.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    public static Camera instance;
	
	void Awake()
    {
        instance = this.GetComponent<Camera>();
    }
}
