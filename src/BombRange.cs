/*
 * Returns the width, in pixels, of the assigned sprite's rect.
 */
using UnityEngine;

public class BombRange : MonoBehaviour
{
    [SerializeField]
    SpriteRenderer sr;

    public float GetSpriteWidth() {
        return sr.sprite.rect.width;
    }
}
