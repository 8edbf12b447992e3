using UnityEngine;

public class ButtonLinkFacebook : MonoBehaviour {

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}

    /// <summary>
    /// Linking is handled entirely by PlayfabManager.
    /// </summary>
    public void LinkToFacebook()
    {
        PlayfabManager.instance.LinkToFacebook();
    }
}
