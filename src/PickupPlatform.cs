using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Responsible for showing the pickup platform's respawn fill bars
/// </summary>
public class PickupPlatform : MonoBehaviour
{
    public Image[] fillBars;

    public void UpdateBar(double a_timeRemaining, float a_maxTime)
    {
        for (int i = 0; i < fillBars.Length; i++)
        {
            // The fill grows from 0 to 1 as time runs out; for example, 2 of 8 seconds remaining
            // gives 0.75.
            fillBars[i].fillAmount = 1f - (float)(a_timeRemaining / (double)a_maxTime);
        }
    }
	#region MonoBehaviour
	#endregion

	#region RPCs
	#endregion
}
