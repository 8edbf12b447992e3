/*
 * Drives a looping flash. Each frame it advances a phase through flashCurve to get an alpha. At
 * render time it passes that alpha and blendTexture to the base class material.
 */
using UnityEngine;

public class PostProcessCameraFlash : PostEffectBase
{
    public float _FlashAlpha = 1.0f;

    public Texture2D blendTexture;

    public AnimationCurve flashCurve;
    float delta = 0;

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (material != null)
        {
            material.SetTexture("_BlendTex", blendTexture);
            material.SetFloat("_FlashAlpha", _FlashAlpha);

            Graphics.Blit(source, destination, material);
        }
        else
        {
            Graphics.Blit(source, destination);
        }
    }


    void Update()
    {
        // The phase grows 1.5 per second and wraps at 1, so one cycle lasts two thirds of a
        // second; for example 0.9 plus 0.2 gives 1.1, which is kept as 0.1.
        delta = delta + Time.deltaTime * 1.5f;
        delta = delta % 1;
        _FlashAlpha = flashCurve.Evaluate(delta);
    }
}
