/*
 * Keeps a separate background panel in step with this RectTransform every LateUpdate. It copies
 * world position or anchors, matches world scale and mirrors this CanvasGroup's alpha. The panel
 * is shown and hidden along with this component.
 */
using UnityEngine;

public class UpdateBackgroundPanel : MonoBehaviour
{
    // Private Properties
    [SerializeField]
    private bool updatePosition = true;

    
    
    
    // Public Properties
    public RectTransform backgroundPanel;

    public CanvasGroup backgroundCG;
    
    // Private Fields
    private CanvasGroup thisCG;
    
    /// <summary>
    /// Hides Component.transform; cached as a RectTransform on the first LateUpdate.
    /// </summary>
    private RectTransform transform;
    [SerializeField]
    private bool updateScale;
    
    [SerializeField]
    private bool positionUpdateWorld;
    
    /// <summary>
    /// LateUpdate runs after all Update calls, so values changed during Update this frame are
    /// copied.
    /// </summary>
    private void LateUpdate()
    {
        if(transform == null)
        {
            transform = gameObject.transform as RectTransform;
        }
        

        if(updatePosition)
        {
            if(positionUpdateWorld)
            {
                backgroundPanel.position = transform.position;
            }
            else
            {
                backgroundPanel.anchorMin = transform.anchorMin;
                backgroundPanel.anchorMax = transform.anchorMax;
            }
        }
        
        if(updateScale)
        {
            // Ratio of world scales gives the panel this object's world scale, e.g. this at 0.5
            // under a parent at 0.25 gives local scale 2. Only x is used, for all axes.
            var scaleFactor = transform.lossyScale.x/backgroundPanel.parent.lossyScale.x;
            backgroundPanel.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);  
        }

        if(backgroundCG)
        {
            // Fetched once, and only when backgroundCG is set.
            if(!thisCG)
            {
                thisCG = gameObject.GetComponent<CanvasGroup>();
            }
            
            backgroundCG.alpha = thisCG.alpha;
        }
    }

    private void OnEnable()
    {
        backgroundPanel.gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        backgroundPanel.gameObject.SetActive(false);
    }
}
