/*
 * Replaces the prefab reference at Awake with one hidden instance under the parent, and OnSpawnPFX
 * turns it off then on so it replays.
 */
using UnityEngine;

public class RunePFXSpawn : MonoBehaviour {

    [SerializeField]
    private GameObject runeEquippedPFX;

    private void Awake()
    {
        runeEquippedPFX = Instantiate(runeEquippedPFX, this.transform.parent.position, Quaternion.identity, this.transform.parent);
        runeEquippedPFX.SetActive(false);
    }

    public void OnSpawnPFX()
    {
        runeEquippedPFX.SetActive(false);
        runeEquippedPFX.SetActive(true);
    }

}
