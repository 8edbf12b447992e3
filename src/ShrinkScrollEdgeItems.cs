using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shrinks the list items of a scroll view toward its edges and hides those outside it, through
/// each item's ScollShrinkItem. Initialize picks up the items after each rebuild of the list.
/// </summary>
public class ShrinkScrollEdgeItems : MonoBehaviour
{
    [SerializeField] private ScrollRect scrollRect;
    /// <summary>
    /// Items are full size up to this fraction of the half view, and minScale at the edge.
    /// </summary>
    [SerializeField] private float shrinkStart = 0.6f;
    [SerializeField] private float minScale = 0.7f;

    private ScollShrinkItem[] items = new ScollShrinkItem[0];

    public void Initialize()
    {
        // Hidden items are included, since items off screen are hidden.
        items = scrollRect.content.GetComponentsInChildren<ScollShrinkItem>(true);
    }

    void LateUpdate()
    {
        RectTransform view = scrollRect.GetComponent<RectTransform>();
        float halfView = (scrollRect.vertical ? view.sizeDelta.y : view.sizeDelta.x) * 0.5f;
        for (int i = 0; i < items.Length; i++)
        {
            Vector3 local = view.InverseTransformPoint(items[i].transform.position);
            float distance = Mathf.Abs(scrollRect.vertical ? local.y : local.x) / halfView;
            // -1 tells the item it is off screen.
            items[i].SetScale(distance > 1f ? -1f : Mathf.Lerp(1f, minScale, Mathf.InverseLerp(shrinkStart, 1f, distance)));
        }
    }
}
