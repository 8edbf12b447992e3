/*
 * Pulses the object's scale each frame between 0.9 and 1 in fixed steps of 0.0025, giving a
 * breathing effect.
 */
using UnityEngine;

public class PlayButtonEffect : MonoBehaviour
{
    Vector3 variableScale = Vector3.zero;
    float variableValue = 1;
    float speed = 0.0025f;
    float maxScale = 1f;
    float minScale = 0.9f;
    bool isReturn;



    void Update()
    {
        if (!isReturn)
        {
            variableValue -= speed;
        }
        else
        {
            variableValue += speed;
        }

        // Only the upper bound is clamped; the turn at the bottom happens once the value reaches
        // 0.9 or just below it.
        if (variableValue <= minScale)
        {
            isReturn = true;
        }
        else if (variableValue >= maxScale)
        {
            variableValue = maxScale;
            isReturn = false;
        }
        variableScale.Set(variableValue, variableValue, 0);
        transform.localScale = variableScale;
    }
}
