/*
 * Opens the configured URL through Application.OpenURL when UrlToOpen is called.
 */
using UnityEngine;

public class URLOpen : MonoBehaviour 
{
    public string urlToOpen;

    public void UrlToOpen()
    {
        Application.OpenURL(urlToOpen);
    }
}
