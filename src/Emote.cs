/*
 * Places an emote on the canvas above a player. It keeps following the player until that player is
 * gone.
 */
using UnityEngine;


[RequireComponent (typeof (Animator))]
public class Emote : MonoBehaviour
{
    public float displayTime;
    public Animator animator;
    Player playerToTrack;
    Vector2 offset;


    public void Initialise(Player a_playerToTrack, Vector2 a_offset)
    {
        playerToTrack = a_playerToTrack;
        offset = a_offset;
    }

    void Update()
    {
        if (playerToTrack)
        {
            // Each frame the player's world position is turned into canvas coordinates, and the
            // offset from Initialise is added.
            Vector3 pos = Helpers.WorldToCanvas(playerToTrack.position) + offset;
            transform.localPosition = pos;
        }
    }
}
