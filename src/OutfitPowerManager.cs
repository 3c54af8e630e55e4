/*
 * Holds each item's outfit powers, each a typed integer value, and an icon string for each power
 * type. FindItem and GetPower search linearly and return the first match, and FindPower chains
 * them, returning 0 when the power is None or when the item or the power is absent.
 */
using AdvancedInspector;
using UnityEngine;

[System.Serializable][Expandable]
public class ItemOutfitPower
{
    public string m_ItemName;

    [Collection(ExpandElements = true)]
    public OutfitPower[] m_Powers;

    public OutfitPower GetPower(eOutfitPower lType)
    {
        for( int i = 0; i < m_Powers.Length; ++i )
        {
            if (m_Powers[i].m_PowerType == lType)
            {
                return m_Powers[i];
            }
        }

        return null;
    }
}

[System.Serializable][Expandable]
public class OutfitPower
{
    public eOutfitPower m_PowerType;
    public int m_Value;
}

[AdvancedInspector(order:true, indices:true)]
public class OutfitPowerManager : SingletonMonoBehaviour<OutfitPowerManager>
{
    
    public ItemOutfitPower[] m_OutfitPowers;

    [Collection(EnumType = typeof(eOutfitPower), Sortable = false)]
    public string[] m_Icons;

    public void SetupPowers()
    {

    }

    #region find

    /// <summary>
    /// 0 stands for no bonus: None, an unknown item name and an item that lacks the power all give
    /// 0.
    /// </summary>
    int FindPower(string lItem, eOutfitPower lPower)
    {
        if (lPower != eOutfitPower.None)
        {
            ItemOutfitPower lItemPowers = FindItem(lItem);
            if (lItemPowers != null)
            {
                OutfitPower lPowerPara = lItemPowers.GetPower(lPower);
                if( lPowerPara != null )
                {
                    return lPowerPara.m_Value;
                }
            }
        }

        return 0;
    }

    public ItemOutfitPower FindItem(string lName)
    {
        for (int i = 0; i < m_OutfitPowers.Length; ++i)
        {
            if (m_OutfitPowers[i].m_ItemName == lName)
            {
                return m_OutfitPowers[i];
            }
        }

        return null;
    }

    public string FindIcon(eOutfitPower lItem)
    {
        // Indexes by the enum's value, so m_Icons must follow eOutfitPower order from None at 0
        // and hold 6 entries to reach Recharge.
        return m_Icons[(int)lItem];
    }

    #endregion
}

public enum eOutfitPower
{
    None = 0,
    MaxToss,
    MaxMan,
    MaxKM,
    AirTime,
    Recharge,
}
