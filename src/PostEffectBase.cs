/*
 * Base component for camera image effects. On Start it disables itself when the platform lacks
 * image-effect support. Its material property builds a hidden material from the assigned shader
 * the first time it is read. PostProcessCameraFlash reads that property in its render callback and
 * does a plain copy when it is null.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class PostEffectBase : MonoBehaviour
{
    //Base class
    public Shader _shader;
    Material _material;
    public Material material
    {
        get
        {
            // A null or unsupported shader leaves _material null, so creation is tried again on
            // every read until a usable shader is assigned.
            if (_material == null)
            {
                _material = CheckShaderAndCreateMaterial(_shader);
                if (_material != null)
                {
                    // HideAndDontSave replaces the DontSave flag set at creation and also hides
                    // the material from the hierarchy and the inspector.
                    _material.hideFlags = HideFlags.HideAndDontSave;
                }
            }
            return _material;
        }
    }
    protected void Start()
    {
        CheckResources();
    }

    protected void CheckResources()
    {
        if (!CheckSupport())
        {
            NotSupported();
        }
    }

    protected bool CheckSupport()
    {
        if (!SystemInfo.supportsImageEffects)
        {
            Debug.LogWarning("This platform does not support image effects.");
            return false;
        }

        return true;
    }

    protected void NotSupported()
    {
        // Once the component is disabled, Unity stops calling its render and update callbacks.
        enabled = false;
    }

    protected Material CheckShaderAndCreateMaterial(Shader a_shader) //返回指定Shader的材质
    {
        if (a_shader == null)
        {
            return null;
        }

        if (!a_shader.isSupported)
        {
            return null;
        }

        Material m = new Material(a_shader);
        m.hideFlags = HideFlags.DontSave;

        if (m)
        {
            return m;
        }

        return null;
    }
}
