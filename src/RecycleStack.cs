using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Recycling Stack - push unused objects to Stack and pull from Stack as needed
/// </summary>
public class RecycleStack
{
	private Stack<GameObject> Pool = new Stack<GameObject>();	// Objects ready to reuse
    private List<GameObject> Instances = new List<GameObject>();	// Objects being used currently (created from Clone!)
	
	/// <summary>
	/// Recycling stack should be used after all possible uses of the prefab object
	/// </summary>
	public void Recycle(GameObject gameObj)
	{
        gameObj.SetActive(false);
        Pool.Push(gameObj);
        // Remove does nothing for objects not in Instances, so objects from elsewhere still enter
        // the pool.
        Instances.Remove(gameObj);
    }

    public void RecycleAllInstances()
    {
        foreach (GameObject recicleObj in Instances)
        {
            recicleObj.SetActive(false);
            Pool.Push(recicleObj);
        }
        // Cleared after the loop, because removing inside foreach would throw.
        Instances.Clear();
    }


    /// <summary>
    /// Checks stack - if all objects are being used, creates a new object.
    /// </summary>
    public GameObject RetrieveOrCreate(GameObject prefab, bool setActive = true)
	{
        GameObject newObj;
		
		if (Pool.Count > 0) 
		{
			newObj = Pool.Pop();
            Instances.Add(newObj);
            // Only pooled objects are activated; a new instance keeps the prefab's active state.
            if(setActive) newObj.SetActive(true);
            return newObj;
    	}
		
        newObj = GameObject.Instantiate(prefab);
        Instances.Add(newObj);
        return newObj;
    }


    public void Empty()
	{
        while (Pool.Count > 0)
		{
            GameObject.Destroy(Pool.Pop());
        }
    }
	
	
	public void Clear()
	{
		// Drops the references without destroying anything, so pooled objects stay in the scene,
		// inactive.
		Pool.Clear();
	}
	
	
}
