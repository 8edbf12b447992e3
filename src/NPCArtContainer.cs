using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Used to control the visuals of an NPC
/// </summary>
public class NPCArtContainer : MonoBehaviour
{
	#region Publics
	[Header("Prefabs")]
	public GameObject deathPFXPrefab;

	[Header("Hierarchy - Required")]
	// The renderers for the NPC
	public Renderer blobInnerRenderer;

	public Transform animScaleTarget;
	#endregion

	#region Privates
	/// <summary>
	/// Shared by every NPC and keyed by prefab name, so two different prefabs with the same name
	/// share one pool.
	/// </summary>
	static Dictionary<string, RecycleStack> pfxPools = new Dictionary<string, RecycleStack>();
	#endregion

	#region Public functions
	public static void ResetRecyclePools()
	{
		// Later spawns start new pools.
		pfxPools.Clear();
	}

	/// <summary>
	/// Swap the renderer's material to a new colour
	/// </summary>
	/// <param name="a_colour">a_colour - colour to change the material to</param>
	public void SwapMaterialNPC(Color a_colour)
	{
		// Reading material gives this renderer its own copy, so other renderers sharing the
		// material keep their colour.
		blobInnerRenderer.material.color = a_colour;
	}

	/// <summary>
	/// Spawn a particle when the NPC dies
	/// </summary>
	/// <param name="a_colour">a_colour - optional colour override</param>
	public void SpawnDeathParticles(UnlockableColour a_colour = null)
	{
		SpawnColouredParticle( deathPFXPrefab, a_colour );
	}


	/// <summary>
	/// Spawn a particle with special colouration using recycling,
	/// then set up its gravity
	/// </summary>
	/// <param name="a_pfxPrefab"> particle prefab to colour the inner and outer</param>
	/// <param name="a_colour"> a_colour - the main material colour override</param>
	public void SpawnColouredParticle( GameObject a_pfxPrefab, UnlockableColour a_colour )
	{
		// A null prefab spawns nothing.
		if ( a_pfxPrefab != null )
		{
			// if we used to spawn from this prefab
			// then the pool shoud already exist
			// otherwise make a new one
			if ( !pfxPools.ContainsKey( a_pfxPrefab.name ) )
			{
				pfxPools.Add( a_pfxPrefab.name, new RecycleStack() );
			}

			// get the relevant pool (win)
			RecycleStack pool = pfxPools[a_pfxPrefab.name];

			// retrieve or create the pfx
			GameObject pfx = pool.RetrieveOrCreate( a_pfxPrefab, true );

			// set its position based on blob position
			pfx.transform.position = transform.position;

			// update material colours
			ColourBasedOnBlob colourBasedOnBlob = pfx.GetComponent<ColourBasedOnBlob>();

			if ( a_colour != null && colourBasedOnBlob != null)
			{
				colourBasedOnBlob.Init( a_colour.innerMaterial, a_colour.outerMaterial, a_colour.pfxColourMin, a_colour.pfxColourMax, a_colour.pfxColourGradientOverride, pool );
			}
			else
			{
				// Without a colour scheme or a ColourBasedOnBlob the pool is never passed on, so
				// the effect is destroyed after 10 seconds.
				Destroy(pfx, 10.0f);
			}

			// initialise the gravity component
			PFXGravityBasedOnScale sizeable = pfx.GetComponent<PFXGravityBasedOnScale>();
			if ( sizeable != null )
			{
				sizeable.Init();
			}
		}
	}
	#endregion
}
