/*
 * Holds a serialized 2D direction vector on a GameObject for other components to read.
 */
using UnityEngine;

public class OneSidedWall : MonoBehaviour
{
    public Vector2 allowedMoveDirection;
}
