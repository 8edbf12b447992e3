/*
 * Shows a slam warm-up as two circles. ResetCircle sizes the outer ring to the full radius and
 * empties the inner circle. Update then grows the inner circle until the duration elapses and the
 * object hides itself.
 */
using UnityEngine;

public class SlamWarmupDisplay : MonoBehaviour {
    [SerializeField] private float meshRadius = 1.4f;
    internal float radius = 1f;
    /// <summary>
    /// Converts the wanted radius into mesh scale; a radius of 2.8 on a 1.4 mesh gives a scale of
    /// 2.
    /// </summary>
    private float scaledRadius { get { return radius / meshRadius; } }
    
    private float m_totalDuration;
    private float m_currentDuration;
    Vector3 m_parentScale;

    [SerializeField]
    private GameObject InnerCircle;
    [SerializeField]
    private GameObject OuterCircle;

    private void Update() {
        m_currentDuration += Time.deltaTime;
        // With a zero duration the first frame deactivates the object, and the check below keeps
        // the division off zero.
        if( m_currentDuration > m_totalDuration ) {

            gameObject.SetActive( false );
            return;
        }

        if( m_totalDuration != 0 ) {
            // The fraction of time elapsed times the full scale; halfway through a 1 s duration
            // with a scale of 2, the inner circle is at 1.
            float percent = ( m_currentDuration / m_totalDuration ) * scaledRadius;
            InnerCircle.gameObject.transform.localScale = 
                new Vector3( percent / m_parentScale.x, 
                percent / m_parentScale.y,
                percent / m_parentScale.z );
        }
    }

    private void OnDisable()
    {
        // If only this component was disabled while the object stays active, it and ZeroRotation
        // are switched back on.
        if (gameObject.activeSelf)
        {
            this.enabled = true;
            this.GetComponent<ZeroRotation>().enabled = true;
        }
    }

    public void ResetCircle( float a_totalDuration ) {
        // Dividing by the parent's world scale keeps the circles' world size the same however the
        // parent is scaled.
        m_parentScale = OuterCircle.transform.parent.lossyScale;
        
        OuterCircle.gameObject.transform.localScale =
                new Vector3( scaledRadius / m_parentScale.x,
                scaledRadius / m_parentScale.y,
                scaledRadius / m_parentScale.z );
        InnerCircle.gameObject.transform.localScale = Helpers.Vec3Zero;

        m_totalDuration = a_totalDuration;
        m_currentDuration = 0f;
    }
}
