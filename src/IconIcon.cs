/*
 * Holds an effects object that leaderboard rows hide on spawned icons.
 */
using UnityEngine;

public class IconIcon : MonoBehaviour
{
    public GameObject pfx;
}
