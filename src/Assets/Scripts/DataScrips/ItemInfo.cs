/*
 * Serializable description of an inventory item: its name, its ItemType, and a small and a large
 * sprite. The name-only constructor leaves both sprites null, and the other constructor leaves
 * m_BigSprite null unless one is passed.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// 物品信息
/// </summary>
[Serializable]
public class ItemInfo
{
    public string m_ItemName;
    public ItemType m_ItemType;
    /// <summary>
    /// 物品小图
    /// </summary>
    public Sprite m_Sprite;
    /// <summary>
    /// 物品大图
    /// </summary>
    public Sprite m_BigSprite;

    public ItemInfo(string name, ItemType type = ItemType.Normal)
    {
        m_ItemName = name;
        m_ItemType = type;
    }

    public ItemInfo(string name, Sprite sprite, ItemType type = ItemType.Normal, Sprite bigSprite = null)
    {
        m_ItemName = name;
        m_Sprite = sprite;
        m_ItemType = type;
        m_BigSprite = bigSprite;
    }
}
