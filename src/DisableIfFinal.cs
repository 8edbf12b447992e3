using UnityEngine;

/// <summary>
/// This script is to just disable the gameobject if it's not in debug mode.
/// </summary>
public class DisableIfFinal : MonoBehaviour {
    public static DisableIfFinal debugInstance;

    public bool isDebug = false;

    /// <summary>
    /// Both branches deactivate the object. isDebug only decides whether it is kept in
    /// debugInstance.
    /// </summary>
    void Awake() 
    {
	    if (isDebug)
	    {
	        debugInstance = this;
            gameObject.SetActive(false);
	    }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
