/*
 * A bag slot. Init links the slot to its bag window and clears it. Refresh stores an item and its
 * sprite, activates the slot and keeps the icon disabled. A click on a filled slot asks the bag
 * window to select the slot.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 背包格子
/// </summary>
public class BagItem : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// 物品图标
    /// </summary>
    public Image m_Icon;
    /// <summary>
    /// 选中框
    /// </summary>
    public Image m_SelectImage;
    /// <summary>
    /// 格子中的物品，null为空格子
    /// </summary>
    public ItemInfo m_Info { get; private set; }
    public RectTransform m_IconTrans { get; private set; }
    private Window_Bag m_Bag;

    public void Init(Window_Bag Bag)
    {
        m_Bag = Bag;
        // Cached once, so other code can reach the icon's RectTransform directly.
        m_IconTrans = m_Icon.rectTransform;
        Clear();
    }

    /// <summary>
    /// 放入物品，图标等飞入结束后再显示
    /// </summary>
    public void Refresh(ItemInfo Info)
    {
        m_Info = Info;
        m_Icon.sprite = Info.m_Sprite;
        // The sprite is set now, but the icon stays disabled. Only the slot's GameObject is
        // activated here.
        m_Icon.enabled = false;
        gameObject.SetActive(true);
    }

    public void Select()
    {
        m_SelectImage.enabled = true;
    }

    public void UnSelect()
    {
        m_SelectImage.enabled = false;
    }

    public void Clear()
    {
        // Clearing resets the data, sprite, icon and selection frame. It does not deactivate the
        // slot's GameObject.
        m_Info = null;
        m_Icon.sprite = null;
        m_Icon.enabled = false;
        UnSelect();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Empty slots ignore clicks and never reach SelectItem.
        if (m_Info == null)
            return;
        m_Bag.SelectItem(this);
    }
}
