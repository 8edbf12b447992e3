using UnityEngine;

/// <summary>
/// Attach point of the weapon; keeps the art component of the weapon spawned under it.
/// </summary>
public class WeaponLocator : ArtLocator
{
    public EquipmentArt weaponArt { get; private set; }

    public new Transform EquipItem(GameObject a_prefab)
    {
        Transform item = base.EquipItem(a_prefab);
        weaponArt = item.GetComponentInChildren<EquipmentArt>();
        return item;
    }
}
