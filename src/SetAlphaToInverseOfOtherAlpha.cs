/*
 * Each frame sets this CanvasGroup's alpha to one minus otherCG's, so 0.3 there gives 0.7 here.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class SetAlphaToInverseOfOtherAlpha : MonoBehaviour
{
    CanvasGroup cg;
    [SerializeField] CanvasGroup otherCG;

    void Awake()
    {
        cg = GetComponent<CanvasGroup>();
    }

    void Update()
    {
        if(otherCG != null)
        {
            cg.alpha = 1 - otherCG.alpha;
        }
    }

}
