/*
 * Loads a prefab from Resources by name and spawns a local copy at the given position and
 * rotation.
 */
using UnityEngine;

public class PhotonWrapper
{
    public static GameObject Instantiate(string a_prefabName, Vector3 a_position, Quaternion a_rotation, bool a_playerControlled)
    {
        return (GameObject)MonoBehaviour.Instantiate(Resources.Load(a_prefabName), a_position, a_rotation);
    }
}
