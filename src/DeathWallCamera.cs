/*
 * Removes its own GameObject at Start unless the current game mode is battle royale.
 */
using UnityEngine;

public class DeathWallCamera : MonoBehaviour
{
    #region Methods (1) 

    // Private Methods (1) 

    private void Start()
    {
        if (!GameModeManager.instance.inBattleRoyale)
        {
            Destroy(gameObject);
        }
    }

    #endregion Methods 
}
