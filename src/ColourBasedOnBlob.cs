/*
 * Recolours a pooled particle effect and returns it to its pool when done. Init swaps the inner
 * and outer renderer materials and sets each particle system's start colour. Update then hands the
 * object back to the RecycleStack once no listed particle system is alive. If Init received no
 * pool, the object is never recycled here.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColourBasedOnBlob : MonoBehaviour
{
	public List<Renderer> innerColourRenderers;
	public List<Renderer> outerColourRenderers;
	public List<ParticleSystem> particleRenderers;

	private RecycleStack recyclePool;
	
	public void Init(Material a_innerMaterial, Material a_outerMaterial, Color a_startColorFrom, Color a_startColorTo, Gradient a_overrideGradient, RecycleStack a_recyclePool)
	{
		for (int i = 0; i < innerColourRenderers.Count; ++i)
		{
			innerColourRenderers[i].material = a_innerMaterial;
		}

		for (int i = 0; i < outerColourRenderers.Count; ++i)
		{
			outerColourRenderers[i].material = a_outerMaterial;
		}

		// An all-white override gradient counts as no override, so the from/to colours are used
		// instead.
		bool useDefaultMinMax = true;
		for (int j = 0; j < a_overrideGradient.colorKeys.Length; ++j)
		{
			if (a_overrideGradient.colorKeys[j].color != Color.white)
			{
				useDefaultMinMax = false;
				break;
			}
		}

		for (int i = 0; i < particleRenderers.Count; ++i)
		{
			ParticleSystem.MainModule main = particleRenderers[i].main;

			// handle PFX Manager's special properties
			if (useDefaultMinMax)
			{
				main.startColor = new ParticleSystem.MinMaxGradient(a_startColorFrom, a_startColorTo);
			}
			else
			{
				// let the gradient do our work
				Color color = a_overrideGradient.Evaluate(Random.value);
				// One random sample is taken per particle system and used as its constant start
				// colour.
				main.startColor = new ParticleSystem.MinMaxGradient(color);
			}
		}

		recyclePool = a_recyclePool;
	}

	void Update()
	{
		if (recyclePool != null)
		{
			for (int i = 0; i < particleRenderers.Count; ++i)
			{
				// Any system still alive defers recycling to a later frame; an empty list recycles
				// at once.
				if (particleRenderers[i].IsAlive())
				{
					return;
				}
			}

			recyclePool.Recycle(gameObject);
		}
	}
}
