using UnityEngine;

public class ButtonAccount : MonoBehaviour {

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}

    /// <summary>
    /// Stays visible only for anonymous logins, so the account can still be linked.
    /// </summary>
    void OnEnable() {
        gameObject.SetActive(PlayfabManager.instance.loginType == PlayfabManager.PlayfabLoginType.ANONYMOUS);
    }
}
