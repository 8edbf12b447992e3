/*
 * Marks an aim-cancel area. IsReleaseOnCancelButton reports whether a touch at a screen position
 * hits this object's collider. Awake hides the object, so it stays hidden until other code shows
 * it.
 */
using UnityEngine;


[RequireComponent (typeof (Collider))]
public class CancelStickAimButton : MonoBehaviour
{
    public static CancelStickAimButton instance;
    Rect? rect;
    Collider collider;

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
        collider = GetComponent<Collider>();
    }

    public bool IsReleaseOnCancelButton(Vector3 a_pressPosition)
    {
        var hits = Helpers.CheckForTouchingGameObject(a_pressPosition);
        if (rect == null) rect = Helpers.RectTransformToScreenSpace(transform as RectTransform);
        // Returns true if any hit at the position is this collider, and false if nothing was hit.
        for (int i = 0; i < hits.Length; i++)
        {
            if(hits[i].collider == collider)
                return true;
        }
        return false;
    }
}
