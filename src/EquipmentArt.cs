using UnityEngine;

/// <summary>
/// Art of one equipped item. Renderers listed in the overrides keep their own materials when the
/// item is shown as a silhouette; a weapon also plays its attack effects for its owner.
/// </summary>
public class EquipmentArt : MonoBehaviour
{
    [System.Serializable]
    public class MaterialOverride
    {
        public Renderer renderer;
        public Material[] materials;
    }

    [SerializeField] MaterialOverride[] materialOverrides = new MaterialOverride[0];
    [SerializeField] GameObject[] attackPFX = new GameObject[0];
    [SerializeField] GameObject counterAttackPFX;

    public Controller owner { get; private set; }

    public void SetPlayer(Controller a_owner)
    {
        owner = a_owner;
    }

    public bool RendererIsWithinOverrides(Renderer a_renderer, out Material[] a_materials)
    {
        for (int i = 0; i < materialOverrides.Length; i++)
        {
            if (materialOverrides[i].renderer == a_renderer)
            {
                a_materials = materialOverrides[i].materials;
                return true;
            }
        }
        a_materials = null;
        return false;
    }

    /// <summary>
    /// Attack numbers 1 to 4 pick the effect of the same index; a missing one plays nothing.
    /// </summary>
    public void PlayAttackPFX(int a_attackNumber)
    {
        if (a_attackNumber >= 1 && a_attackNumber <= attackPFX.Length && attackPFX[a_attackNumber - 1])
        {
            Restart(attackPFX[a_attackNumber - 1]);
        }
    }

    public void PlayCounterAttackPFX()
    {
        if (counterAttackPFX)
        {
            Restart(counterAttackPFX);
        }
    }

    void Restart(GameObject a_pfx)
    {
        a_pfx.SetActive(false);
        a_pfx.SetActive(true);
    }
}
