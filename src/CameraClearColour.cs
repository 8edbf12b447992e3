/*
 * Sets the camera's background colour once at start, using one colour in battle royale mode and
 * another in every other mode.
 */
using UnityEngine;

public class CameraClearColour : MonoBehaviour
{

    [SerializeField] Color battleRoyaleClearColour = new Color();
    [SerializeField] Color otherClearColour = new Color();

    [SerializeField] new Camera camera = null;

    private void Start()
    {
        camera.backgroundColor = GameModeManager.instance.gameMode == GameModeManager.GameMode.BATTLE_ROYALE ? battleRoyaleClearColour : otherClearColour;
    }
}
