/*
 * Publishes this object's Canvas, its RectTransform and the first Camera found under its parent as
 * statics, all overwritten by each Awake.
 */
using UnityEngine;

public class CanvasAccessor : MonoBehaviour {

    public static RectTransform transform;
    public static Canvas instance;
    public static Camera uiCamera;
    void Awake()
    {
        instance = this.GetComponent<Canvas>();
        transform = this.GetComponent<RectTransform>();
        uiCamera = transform.parent.GetComponentInChildren<Camera>();
    }
}
