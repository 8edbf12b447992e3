/*
 * Keeps the most recently awakened instance and respawns a player by resetting that controller's
 * state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RespawnManager : MonoBehaviour
{
    public static RespawnManager instance;

    void Awake() {
        instance = this;
    }

    public void Respawn(Controller a_player) {
        a_player.ResetState();
    }
}
