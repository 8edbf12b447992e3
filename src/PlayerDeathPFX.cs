/*
 * Sets up a pooled death particle effect and returns its GameObject to a recycle pool once the
 * main particle system is no longer alive; Init must run before the first Update, because Update
 * uses the pool that Init stores.
 */
using CE.Utils;
using UnityEngine;

public class PlayerDeathPFX : MonoBehaviour {
    #region Fields
    [SerializeField]
    private ParticleSystem pfx;
    [SerializeField]
    private ParticleSystem[] splat;
    [SerializeField]
    private ParticleSystemRenderer[] giblets;

    private RecycleStack recyclePool;
    #endregion

    #region Init - Exit
    public void Init(Material a_material, Color a_startColorFrom, Color a_startColorTo, RecycleStack a_recyclePool) {
        // All three Inspector references are checked before any of them is used.
        if (pfx == null || splat == null || giblets == null) {
            UE.Throw(string.Concat("Can't start death PFX '", gameObject.name, "', not all hierachy PFX have been set in the Inspector"));
        }

        for (int i = 0; i < splat.Length; i++) {
            ParticleSystem.MainModule main = splat[i].main;
            // Each splat system gets random start colors between the two given colors.
            main.startColor = new ParticleSystem.MinMaxGradient(a_startColorFrom, a_startColorTo);
        }

        for (int i = 0; i < giblets.Length; i++) {
            giblets[i].material = a_material;
        }

        recyclePool = a_recyclePool;
    }
    #endregion

    #region Updates
    private void Update() {
        // This is checked every frame, so the object goes back to the pool as soon as pfx stops
        // playing.
        if (!pfx.IsAlive()) {
            recyclePool.Recycle(gameObject);
        }
    }
    #endregion
}
