/*
 * Draws an outline effect on this camera. Before the main view renders, a second camera draws the
 * scene with an outline shader into a smaller texture. Once the image is done, that texture is
 * blurred and composited onto the output. The effect applies only while refCount is above zero and
 * both the material and the texture exist; otherwise the image is copied unchanged. The component
 * starts disabled, and enabling or disabling it switches the second camera on and off.
 */
using UnityEngine;

public class OutlinePostEffect : PostEffectBase
{
    public float blurSize = 3f;
    public int downSampleScale = 3;

    private Camera mainCam;
    public Camera additionalCam;
    private RenderTexture blurRenderTexture;

    public Shader outlineShader;
	public int iteration;


    public static int refCount;

    #region Monobehaviour Functions
    private void Awake()
    {
        // refCount is static and shared, so each new instance resets it to zero for all instances.
        refCount = 0;
		enabled = false;
    }

    private void InitAdditionalCam()
    {
        mainCam = GetComponent<Camera>();
        if (mainCam == null)
        {
            return;
        }

        if (blurRenderTexture == null)
        {
            // For a 1920x1080 camera and a scale of 3, the texture is 640x360.
            blurRenderTexture = RenderTexture.GetTemporary(additionalCam.pixelWidth / downSampleScale, additionalCam.pixelHeight / downSampleScale, 0);
        }
    }

    void OnEnable()
    {
        additionalCam.enabled = true;
    }

    void OnDisable()
    {
        additionalCam.enabled = false;
    }

    void OnDestroy()
    {
        if (blurRenderTexture)
        {
            RenderTexture.ReleaseTemporary(blurRenderTexture);
        }
        // The second camera's GameObject is destroyed along with this component.
        DestroyImmediate(additionalCam.gameObject);
    }
    
    void OnPreRender()
    {
        if (additionalCam.enabled)
        {
            if (blurRenderTexture != null)
            {
                // Once a texture exists, it is reallocated whenever the screen size divided by the
                // scale no longer matches it.
                if (blurRenderTexture.width != Screen.width / downSampleScale || blurRenderTexture.height != Screen.height / downSampleScale)
                {
                    RenderTexture.ReleaseTemporary(blurRenderTexture);
                    blurRenderTexture = RenderTexture.GetTemporary(Screen.width / downSampleScale, Screen.height / downSampleScale, 0);
                }
            }

            additionalCam.targetTexture = blurRenderTexture;

            // An empty replacement tag makes every object render with the outline shader.
            additionalCam.RenderWithShader(outlineShader, "");
        }
    }

    // Called by camera to apply image effect
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (refCount > 0 && material && blurRenderTexture)
        {
            RenderTexture rt = RenderTexture.GetTemporary(source.width / downSampleScale, source.height / downSampleScale, 0);
            RenderTexture rt2 = RenderTexture.GetTemporary(source.width / downSampleScale, source.height / downSampleScale, 0);
           
            material.SetFloat("_BlurSize", blurSize);
            Graphics.Blit(blurRenderTexture, rt, material, 0);
            material.SetFloat("_BlurSize", blurSize);
            // Passes 0 and 1 alternate between the two textures; with an iteration of 2, three
            // pairs of passes run in all.
            Graphics.Blit(rt, rt2, material, 1);

			for (var i = 0; i < iteration; i++) {
				material.SetFloat("_BlurSize", blurSize);
				Graphics.Blit (rt2, rt, material, 0);
				material.SetFloat("_BlurSize", blurSize);
				Graphics.Blit (rt, rt2, material, 1);
			}
			

            


            
            material.SetTexture("_BlurTex", rt2);
            // Pass 2 combines the blurred result in rt2 with the unblurred texture into rt, and
            // pass 3 blends rt over the source.
            Graphics.Blit(blurRenderTexture, rt, material, 2);

            material.SetTexture("_BlurTex", rt);
            Graphics.Blit(source, destination, material, 3);
            

            

            RenderTexture.ReleaseTemporary(rt);
            RenderTexture.ReleaseTemporary(rt2);
        } else {
            Graphics.Blit(source, destination);
        }
    }
    #endregion
}
