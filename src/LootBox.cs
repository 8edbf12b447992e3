using UnityEngine;

/// <summary>
/// The 3D chest: its animator, its opening effect, and the chest body and key that take the
/// chest type's materials.
/// </summary>
public class LootBox : MonoBehaviour
{
    public Animator lootBoxAnimator;
    public GameObject openPFX;

    [SerializeField] private Renderer chestRenderer;
    [SerializeField] private Renderer keyRenderer;

    /// <summary>
    /// Per-type pieces, indexed by ChestTypes; only the current type's piece is shown.
    /// </summary>
    [SerializeField] private GameObject[] typeHierarchies = new GameObject[0];

    public void SwapMaterials(Material a_chestMaterial, Material a_keyMaterial)
    {
        chestRenderer.sharedMaterial = a_chestMaterial;
        keyRenderer.sharedMaterial = a_keyMaterial;
    }

    public void SetType(ChestTypes a_chestType)
    {
        for (int i = 0; i < typeHierarchies.Length; i++)
        {
            typeHierarchies[i].SetActive(i == (int)a_chestType);
        }
    }
}
