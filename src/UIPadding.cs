using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Insets the panel horizontally on tall screens or on devices that report a notch.
/// </summary>
public class UIPadding : MonoBehaviour
{
    private float aspect = 0.5f;
    public bool RequiresPadding
    {
        get
        {
            // This overwrites the field, so the threshold is effectively 0.48. For example,
            // 1080x2340 gives about 0.46 and gets padding.
            aspect = 0.48f;
            if (Camera.main.aspect < aspect)
            {
                return true;
            }

            if (Valdedor.NotchAdapter.NotchAdapterSDK.IsNotchEnable())
            {
                return true;
            }

            return false;
        }
    }

    // Use this for initialization
    void Awake()
    {
        if (RequiresPadding)
        {
            RectTransform rectTransform = this.GetComponent<RectTransform>();
            // offsetMin is the bottom left corner of the padding panel. Here is is x padded that amount.
            rectTransform.offsetMin = new Vector2(125, rectTransform.offsetMin.y);

            // offsetMax is the top right corner. Here it is adding the padding to the right side of the rect transform, just like the offsetMin
            rectTransform.offsetMax = new Vector2(-125, rectTransform.offsetMax.y); // The y values are the height of the top and bottom offsets, not the height of the rect transform.
        }
    }
}
