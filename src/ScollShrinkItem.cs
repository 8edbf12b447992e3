using UnityEngine;

/// <summary>
/// Shrinks a scroll-view item by a factor, through the animator, direct scaling or both, and can
/// hide it when off screen.
/// </summary>
public class ScollShrinkItem : MonoBehaviour
{
    [SerializeField] private bool animateShrink = false;
    [SerializeField] private bool scaleShrink = true;
    [SerializeField] private bool disableOffScreen = true;

    // Class variables.
    public Animator anim;
    public Transform scaleTarget;
    [HideInInspector]
    public Transform itemTransform;
    private Vector3 defaultScale;
    void Awake()
    {
        if (!scaleTarget) scaleTarget = transform; // Get a reference to the GameObject.
        itemTransform = transform;
        defaultScale = new Vector3(1, 1, 1);
    }

    // Scales objects to a certain scale.
    public void SetScale(float scale)
    {
        // At -0.5 or below the item is only hidden, if allowed; its scale is left unchanged.
        if (scale <= -0.5f)
        {
            if (scaleTarget.gameObject.activeSelf) { if (disableOffScreen) scaleTarget.gameObject.SetActive(false); }
        }
        else
        {
            if (!scaleTarget.gameObject.activeSelf) { if (disableOffScreen) scaleTarget.gameObject.SetActive(true); } // Enables item in scrollview.
            // Checked again because, with disableOffScreen off, a hidden item stays hidden and is
            // not scaled.
            if (scaleTarget.gameObject.activeSelf)
            {
                if (animateShrink) anim.SetFloat("Scale", scale);   // Updates the float in animator.
                // Scales from (1,1,1) rather than the item's authored scale: 0.8 gives (0.8, 0.8,
                // 0.8).
                if (scaleShrink) scaleTarget.localScale = defaultScale * scale;   // Updates the scale for static items.
            }
        }
    }

}
