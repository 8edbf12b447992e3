/*
 * Turns the Image off each frame its alpha is 0.003 or lower, and turns itself off if no Image
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageCulling : MonoBehaviour
{
    Image img;
    void Awake()
    {
        img = GetComponent<Image>();
        if (img == null) enabled = false;
    }
    void Update()
    {
        img.enabled = (img.color.a > 0.003f);
    }
}
