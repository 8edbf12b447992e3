/*
 * Init scales each listed particle system's gravity modifier by this object's local X scale: a
 * default of 0.5 at scale 2 gives 1. Nothing updates it afterwards.
 */
using System;
using UnityEngine;

public class PFXGravityBasedOnScale : MonoBehaviour
{
    #region Fields (1) 

    [SerializeField]
    private PFXInfo[] pfxToUpdate;

    #endregion Fields 

    #region Methods (1) 

    // Public Methods (1) 

    public void Init()
    {
        float scale = this.transform.localScale.x;

        for (int i = 0; i < pfxToUpdate.Length; i++)
        {
            PFXInfo info = pfxToUpdate[i];

            // The main module is a handle to the particle system, so setting a property on this
            // local copy still applies it.
            var mainModule = info.pfx.main;
            mainModule.gravityModifier = new ParticleSystem.MinMaxCurve(info.defaultGravity * scale);
        }
    }

    #endregion Methods 

    #region Nested Classes (1) 

    [Serializable]
    public class PFXInfo
    {
        #region Fields (2) 

        public ParticleSystem pfx;

        public float defaultGravity;

        #endregion Fields 
    }

    #endregion Nested Classes 
}
