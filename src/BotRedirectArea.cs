/*
 * Holds a target transform for an area; it has no behaviour itself.
 */
using UnityEngine;

public class BotRedirectArea : MonoBehaviour
{
    public Transform pointToDirectTo;
}
