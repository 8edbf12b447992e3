/*
 * Holds one forge reward (item ID, equipment type, rarity, rolled effect level) and a serializable
 * rarity-to-weight pair for rarity tables. Rarity arrives either as an integer cast to
 * ItemRarities or as a lowercase name.
 */
using System;

public class ForgeRewardData
{
    public string m_itemID;
    public SelectionMenuEquipment.EquipmentTypes m_itemType;
    public ItemRarities m_rarity;
    public int m_effectLevel;//roll到的技能强度等级

    public ForgeRewardData(string _itemID, SelectionMenuEquipment.EquipmentTypes _itemType, int _rarity)
    {
        m_itemID = _itemID;
        m_itemType = _itemType;
        // The cast does no range check, so an integer with no matching ItemRarities member is
        // stored as it is.
        m_rarity = (ItemRarities) _rarity;

        // Both constructors start the level at -1, so it reads -1 until a rolled level is
        // assigned.
        m_effectLevel = -1;
    }

    public ForgeRewardData(string _itemID, SelectionMenuEquipment.EquipmentTypes _itemType, string _rarity)
    {
        m_itemID = _itemID;
        m_itemType = _itemType;
        // Matching is exact and case-sensitive, so "Rare", an unknown name or null all fall
        // through to Common.
        switch (_rarity)
        {
            case "rare":
                m_rarity = ItemRarities.Rare;
                break;
            case "legendary":
                m_rarity = ItemRarities.Legendary;
                break;
            case "mythic":
                m_rarity = ItemRarities.Mythic;
                break;
            case "special":
                m_rarity = ItemRarities.Special;
                break;
            default:
                m_rarity = ItemRarities.Common;
                break;
        }

        m_effectLevel = -1;
    }
}
//权重设置帮助类 相当于匹配roll值的查询表  比如 6=king 6=king .......5=rare 
[Serializable]
public class ItemRarityWeight {
    public ItemRarities m_rarity;
    public int m_weight;
    
    //临时变量不序列化
    internal int m_lockItemCount;
}
