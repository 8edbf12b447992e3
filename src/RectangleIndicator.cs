/*
 * Sizes a rectangular indicator mesh to a requested length and width and tints it by whether its
 * controller is friendly to the local player. Each scale is divided by the parent's world scale,
 * so the rectangle keeps its requested size whatever the parent's scale is.
 */
using UnityEngine;

public class RectangleIndicator : MonoBehaviour
{
    [SerializeField]
    private float meshWidth, meshLength;
    [SerializeField]
    private ColourBasedOnFriendly colorBasedOnFriendly;

    private float length;
    private float radius;

    public void Initialise(float a_length, float a_attackRadius, Controller a_controller)
    { 
        length = a_length;
        radius = a_attackRadius;

        // Example: radius 4, meshWidth 2 and a parent lossy x of 0.5 give 4 / (2 × 0.5) = 4.
        float xScale = a_attackRadius / (this.meshWidth * transform.parent.lossyScale.x);
        float zScale = a_length / (this.meshLength * transform.parent.lossyScale.z);
      
       
   
        transform.localScale = new Vector3(xScale, 1, zScale);
        colorBasedOnFriendly.Refresh(a_controller.IsFriendlyToLocalPlayer());
    }

    public void OnPlayerLevelUp()
    {
        // Recomputes with the stored length and radius against the parent's current world scale.
        float xScale = radius / (this.meshWidth * transform.parent.lossyScale.x);
        float zScale = length / (this.meshLength * transform.parent.lossyScale.z);
               
        transform.localScale = new Vector3(xScale, 1, zScale);
    }
}
