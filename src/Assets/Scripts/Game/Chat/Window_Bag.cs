/*
 * Keeps the inventory panel: a vertical list of slot objects that is filled from saved bag data at
 * start and as items are picked up, and emptied as items are used, combined or split. Slot clicks
 * go through SelectItem, which tracks the current selection and the earlier item of a pending
 * combination. Depending on the item, it shows an enlarged picture, opens a mission popup, or, for
 * two items that match a rule in m_CombiInfos, swaps them for the rule's result items. Clicking
 * the enlarged picture runs the same swap through Btn_BigIconClick. Adds and removes are recorded
 * through GameDataManager, except when saved data is being restored. A running count of filled
 * slots above five drives scroll behaviour and the content offset.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One combination or split rule set in the inspector: the item names that trigger it, the item
/// names it produces, and whether each input is consumed.
/// </summary>
[System.Serializable]
public class CSInfo
{
    public string m_Part1Name;
    /// <summary>
    /// Left empty for a split rule; an empty value makes the swap remove only the selected item and
    /// ignore both destroy flags.
    /// </summary>
    public string m_Part2Name;
    /// <summary>
    /// Result item names. The swap reads index 0, so this must hold at least one entry; the first
    /// result is the one returned from the swap and, after a big-icon click, becomes the new
    /// selection.
    /// </summary>
    public string[] m_CombiName;
    /// <summary>
    /// Only read when m_Part2Name is set; decides whether the item whose name equals m_Part1Name is
    /// removed.
    /// </summary>
    public bool m_Destroy1 = true;
    public bool m_Destroy2 = true;
}

public class Window_Bag : WindowBase
{
    /// <summary>
    /// Searched with the two parts in either order by ContaionCombiInfo and GetCSInfo; the first
    /// matching rule wins.
    /// </summary>
    public CSInfo[] m_CombiInfos;
    /// <summary>
    /// Matched only on m_Part1Name against the selected item's name.
    /// </summary>
    public CSInfo[] m_SplitInfos;
    public Image m_CSBg;
    public Image m_CSIcon;
    public ScrollRect m_ScroolRect;
    /// <summary>
    /// Content under the VerticalLayoutGroup that holds the slots; RemoveItem tweens its anchored Y
    /// to scroll the list.
    /// </summary>
    public RectTransform m_VerticalTrans;
    public GameObject m_BagItemPrefab;

    /// <summary>
    /// Order matters: the slot pitch is measured before any slot exists, five empty slots are
    /// created, and only then is the saved bag content loaded into them.
    /// </summary>
    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // Slot pitch in pixels; for example, a 100-high prefab with 10 spacing gives 110.
        // RemoveItem multiplies this value to compute its scroll offset.
        this.m_ItemSpacing = (int)((m_BagItemPrefab.transform as RectTransform).sizeDelta.y + m_VerticalTrans.GetComponent<VerticalLayoutGroup>().spacing);
        for (int i = 0; i < ItemCount; i++)
            AddItem();
        ResetBagInfo();
    }

    /// <summary>
    /// Empties all slots and refills them from the saved bag list in order, without the fly-in
    /// animation and without writing the items back to save data.
    /// </summary>
    public void ResetBagInfo()
    {
        Clear();
        for (int i = 0; i < GameDataManager.m_BagData.Count; i++)
        {
            ItemInfo itemInfo = GameDataManager.GetItemInfo(GameDataManager.m_BagData[i]);
            GetItem(itemInfo, false, false);
        }
    }

    /// <summary>
    /// Handles a slot click. With nothing selected, it previews the item according to its type and
    /// selects it. Clicking the selected item again deselects it and closes its preview or popup.
    /// Clicking a second item may combine the two, open a new preview or popup, or just move the
    /// selection.
    /// </summary>
    public void SelectItem(BagItem Item)
    {
        ItemInfo info = Item.m_Info;
        if (this.m_SelectedItem == null)
        {
            if ((info.m_ItemType == ItemType.Combi || info.m_ItemType == ItemType.Split))
            {
                if (info.m_BigSprite != null)
                {
                    OpenBig(info);
                    // Remembered so that GetCSInfo and Btn_BigIconClick have a second item to work
                    // with; it is set after OpenBig because OpenBig clears it.
                    this.m_LastItemSelect = Item;
                }
            }
            else if (info.m_ItemType == ItemType.Tip)
            {
                OpenBig(info);
            }
            else if (info.m_ItemType == ItemType.BagPop)
            {
                OpenBagPop(Item.m_Info);
            }
        }
        else
        {
            // The old item is unhighlighted up front, since every branch below either clears the
            // selection or replaces it.
            this.m_SelectedItem.UnSelect();
            if (this.m_SelectedItem == Item)
            {
                if (this.m_CSIcon.enabled)
                    CloseBig();
                else if (m_SelectedItem.m_Info.m_ItemType == ItemType.BagPop)
                {
                    MissionManager.Instance.ClosePop();
                }
                this.m_SelectedItem = null;
                return;
            }
            else if ((info.m_ItemType == ItemType.Tip))
            {
                OpenBig(info);
            }
            else if ((info.m_ItemType == ItemType.Split))
            {
                OpenBig(info);
            }
            else if ((info.m_ItemType == ItemType.Combi))
            {
                // Combines only when the two names form a pair in m_CombiInfos; selecting A and
                // then B also matches a rule whose parts are B and A. Without a match, the click
                // just moves the selection to the new item.
                if (ContaionCombiInfo(this.m_SelectedItem.m_Info, info))
                {
                    this.m_LastItemSelect = Item;
                    CSInfo cSInfo;
                    // GetCSInfo chooses the rule table by the earlier selection's type and uses
                    // m_LastItemSelect as the other part.
                    if (!GetCSInfo(out cSInfo))
                        return;
                    if (string.IsNullOrEmpty(cSInfo.m_Part2Name))
                    {
                        RemoveItem(this.m_SelectedItem);
                    }
                    else
                    {
                        BagItem bagItem;
                        BagItem bagItem2;
                        // Inputs are matched to the rule's parts by name, so each destroy flag
                        // applies to the right item whatever the click order.
                        if (this.m_SelectedItem.m_Info.m_ItemName.Equals(cSInfo.m_Part1Name))
                        {
                            bagItem = this.m_SelectedItem;
                            bagItem2 = this.m_LastItemSelect;
                        }
                        else
                        {
                            bagItem = this.m_LastItemSelect;
                            bagItem2 = this.m_SelectedItem;
                        }
                        if (cSInfo.m_Destroy1)
                        {
                            RemoveItem(bagItem);
                        }
                        if (cSInfo.m_Destroy2)
                        {
                            RemoveItem(bagItem2);
                        }
                    }
                    ItemInfo[] array = new ItemInfo[cSInfo.m_CombiName.Length];
                    for (int i = 0; i < array.Length; i++)
                    {
                        array[i] = GameDataManager.GetItemInfo(cSInfo.m_CombiName[i]);
                        GameDataManager.SaveOperationData(cSInfo.m_CombiName[i]);
                    }
                    // Empty slots are moved to the end before the results are added, so the
                    // results fill the first free slots.
                    Sort();
                    BagItem item = GetItem(array[0]);
                    for (int j = 1; j < array.Length; j++)
                        GetItem(array[j]);
                    CloseBig();
                    this.m_LastItemSelect = null;
                    this.m_SelectedItem = null;
                    item.UnSelect();
                    return;
                }
            }
            else if ((info.m_ItemType == ItemType.BagPop))
            {
                OpenBagPop(info);
            }
            else
                if (this.m_CSIcon.enabled)
                CloseBig();
        }
        // Reached by every path that does not return: the clicked item becomes the selection even
        // when no preview opened.
        this.m_SelectedItem = Item;
        this.m_SelectedItem.Select();
    }

    /// <summary>
    /// Puts an item into a slot and returns that slot. An empty visible slot is preferred, then an
    /// empty slot that RemoveItem hid, and only if neither exists is a new slot created. With
    /// Floating, the slot icon stays hidden until the fly-in animation reaches it.
    /// </summary>
    public BagItem GetItem(ItemInfo Info, bool Floating = true, bool SaveData = true)
    {
        if (SaveData)
            GameDataManager.SaveGetBagData(Info.m_ItemName);
        // Counted before a slot is chosen, so the sixth item (count 6, above 5) switches the
        // scroll view to unrestricted movement.
        m_ItemCount++;
        var s = m_ItemList.Find(a => a.m_Info == null && a.gameObject.activeInHierarchy);
        if (s == null)
            s = m_ItemList.Find(a => a.m_Info == null);
        if (s == null)
            s = AddItem();
        s.Refresh(Info);
        Sort();
        if (m_ItemCount > ItemCount)
        {
            m_ScroolRect.movementType = ScrollRect.MovementType.Unrestricted;
        }

        if (Floating)
        {
            SoundManager.Instance.PlayEffect(SoundName.pickup);

            // Runs after a delay of 1 through CoroutineManager; FloatingImage then flies the
            // sprite to this slot.
            CoroutineManager.Instance.DelayStart(1, () => FloatingImage(s));
        }
        else
        {
            s.m_Icon.enabled = true;
        }
        return s;
    }

    /// <summary>
    /// Precondition: an item is selected. With Destroy, the item's use is recorded and its slot is
    /// emptied and moved to the end; with Destroy false, only the selection is dropped.
    /// </summary>
    public void UseItem(bool Destroy = true)
    {
        this.m_SelectedItem.UnSelect();
        if (Destroy)
        {
            RemoveItem(this.m_SelectedItem);
            Sort();
        }
        this.m_SelectedItem = null;
    }

    public bool IsSelect(string name)
    {
        if (m_SelectedItem != null && m_SelectedItem.m_Info.m_ItemName.Equals(name))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the first filled slot whose item has this name; empty slots, whose info is null, are
    /// skipped.
    /// </summary>
    public bool GetItem(string name, out BagItem item)
    {
        item = this.m_ItemList.Find(a => a.m_Info != null && a.m_Info.m_ItemName.Equals(name));
        return item == null ? false : true;
    }

    public bool hasItemByName(string name)
    {
        bool contain = false;
        for (int i = 0; i < m_ItemList.Count; ++i)
        {
            if (m_ItemList[i].m_Info != null && m_ItemList[i].m_Info.m_ItemName.Equals(name))
            {
                contain = true;
                break;
            }
        }
        return contain;
    }

    // 删除单个
    public void DeleteItem(string name)
    {
        BagItem item;
        if (GetItem(name, out item))
        {
            // The selection is dropped first so that it never points at a slot RemoveItem is about
            // to empty.
            if (this.m_SelectedItem == item)
            {
                item.UnSelect();
                this.m_SelectedItem = null;
            }
            RemoveItem(item);
            Sort();
        }
    }

    /// <summary>
    /// Performs the same removal as DeleteItem: unselect if needed, record the use, empty the slot
    /// and move it to the end.
    /// </summary>
    public void deleteItemByName(string name)
    {
        BagItem item;
        if (GetItem(name, out item))
        {
            if (this.m_SelectedItem == item)
            {
                item.UnSelect();
                this.m_SelectedItem = null;
            }
            RemoveItem(item);
            Sort();
        }
    }

    /// <summary>
    /// Moves every empty slot to the end of the layout so that filled slots stay packed at the top;
    /// only the sibling order changes, and m_ItemList keeps its own order.
    /// </summary>
    public void Sort()
    {
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].m_Info == null)
            {
                m_ItemList[i].transform.SetAsLastSibling();
            }
        }
    }

    /// <summary>
    /// Resets the panel to no items: the preview is closed, the selection unhighlighted, every
    /// filled slot emptied and the count set to zero. The slot objects are kept for reuse.
    /// </summary>
    public void Clear()
    {
        CloseBig();
        if (this.m_SelectedItem != null)
        {
            m_SelectedItem.UnSelect();
        }
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].m_Info != null)
            {
                m_ItemList[i].Clear();
            }
        }
        m_ItemCount = 0;
    }

    /// <summary>
    /// Creates a slot from the prefab under the layout content and registers it; slots are only
    /// emptied or hidden afterwards, never destroyed here.
    /// </summary>
    private BagItem AddItem()
    {
        Transform t = Instantiate(m_BagItemPrefab).transform;
        t.SetParent(this.m_VerticalTrans, false);
        BagItem item = t.GetComponent<BagItem>();
        item.Init(this);
        m_ItemList.Add(item);
        return item;
    }

    /// <summary>
    /// Pool of fly-in images; each image is pushed back when its tween ends, so later pickups reuse
    /// finished ones.
    /// </summary>
    private Stack<Image> m_FloatingImageStack = new Stack<Image>();
    private void FloatingImage(BagItem Item)
    {
        Image image;
        if (this.m_FloatingImageStack.Count > 0)
        {
            image = this.m_FloatingImageStack.Pop();
        }
        else
        {
            image = new GameObject("Floating", typeof(Image)).GetComponent<Image>();
            image.raycastTarget = false;
            image.transform.SetParent(this.transform, false);
        }
        image.sprite = Item.m_Info.m_Sprite;
        image.enabled = true;
        RectTransform rect = image.rectTransform;
        // Starts at the pointer position, converted from screen to world coordinates with the main
        // camera.
        rect.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // A 0.4 s flight to the slot icon; on arrival the slot icon is shown and the floating
        // image returns to the pool.
        rect.DOMove(Item.m_IconTrans.position, 0.4f).OnComplete(() =>
        {
            Item.m_Icon.enabled = true;
            image.enabled = false;
            this.m_FloatingImageStack.Push(image);
        });
    }
    /// <summary>
    /// Records the item as used, empties its slot and lowers the count. While five or more items
    /// remain, the emptied slot is hidden and the content is tweened to Y = pitch × (count − 5);
    /// for example, 110 × (7 − 5) = 220. Elastic scrolling is restored when that 0.1 s tween ends.
    /// Below five items, the empty slot stays visible.
    /// </summary>
    private void RemoveItem(BagItem Item)
    {
        GameDataManager.SaveUseBagData(Item.m_Info.m_ItemName);
        m_ItemCount--;
        Item.Clear();
        if (this.m_ItemCount >= ItemCount)
        {
            Item.gameObject.SetActive(false);
            this.m_ScroolRect.movementType = ScrollRect.MovementType.Unrestricted;
            int y = this.m_ItemSpacing * (this.m_ItemCount - ItemCount);
            // Stops any running scroll tween so that quick removals do not fight over the
            // position.
            this.m_VerticalTrans.DOKill();
            this.m_VerticalTrans.DOAnchorPosY(y, 0.1f).OnComplete(() =>
            {
                this.m_ScroolRect.movementType = ScrollRect.MovementType.Elastic;
            });
        }
    }

    /// <summary>
    /// Hides the enlarged picture without touching the selection, then asks MissionManager to open
    /// the popup for this item name.
    /// </summary>
    private void OpenBagPop(ItemInfo info)
    {
        if (m_CSIcon.enabled)
        {
            m_CSIcon.sprite = null;
            m_CSIcon.enabled = m_CSBg.enabled = false;
        }
        MissionManager.Instance.OpenBagPop(info.m_ItemName);
    }

    /// <summary>
    /// Receives the name of a popup being closed and drops the selection only if it is that item.
    /// </summary>
    public void CloseBagPop(string ItemName)
    {
        if (this.m_SelectedItem != null && ItemName.Equals(this.m_SelectedItem.m_Info.m_ItemName))
        {
            this.m_SelectedItem.UnSelect();
            this.m_SelectedItem = null;
        }
    }

    /// <summary>
    /// Shows the item's large sprite at native size with its backdrop. Because it clears
    /// m_LastItemSelect, callers that need that field must set it afterwards.
    /// </summary>
    private void OpenBig(ItemInfo Info)
    {
        this.m_LastItemSelect = null;
        this.m_CSIcon.sprite = Info.m_BigSprite;
        this.m_CSIcon.Visiable();
        this.m_CSIcon.SetNativeSize();
        this.m_CSIcon.enabled = this.m_CSBg.enabled = true;
    }

    /// <summary>
    /// Hides the enlarged picture and clears both the selection and the remembered second item.
    /// </summary>
    private void CloseBig()
    {
        if (m_SelectedItem != null)
        {
            m_SelectedItem.UnSelect();
        }
        this.m_SelectedItem = this.m_LastItemSelect = null;
        this.m_CSIcon.sprite = null;
        this.m_CSIcon.enabled = this.m_CSBg.enabled = false;
    }

    /// <summary>
    /// True when the two names are the two parts of any rule, in either order.
    /// </summary>
    private bool ContaionCombiInfo(ItemInfo last, ItemInfo now)
    {
        for (int i = 0; i < m_CombiInfos.Length; i++)
        {
            if (m_CombiInfos[i].m_Part1Name.Equals(last.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(now.m_ItemName))
            {
                return true;
            }
            if (m_CombiInfos[i].m_Part1Name.Equals(now.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(last.m_ItemName))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// For a Combi selection, finds the rule whose parts are the selection and m_LastItemSelect in
    /// either order, so both must be set. For a Split selection, matches the selection's name
    /// against m_Part1Name only. Any other type, or no match, logs a warning and returns false with
    /// a null rule.
    /// </summary>
    private bool GetCSInfo(out CSInfo CSInfo)
    {
        CSInfo = null;
        if (this.m_SelectedItem.m_Info.m_ItemType == ItemType.Combi)
        {
            for (int i = 0; i < m_CombiInfos.Length; i++)
            {
                if (m_CombiInfos[i].m_Part1Name.Equals(m_LastItemSelect.m_Info.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(m_SelectedItem.m_Info.m_ItemName) ||
              m_CombiInfos[i].m_Part2Name.Equals(m_LastItemSelect.m_Info.m_ItemName) && m_CombiInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName))
                {
                    CSInfo = m_CombiInfos[i]; break;
                }
            }
        }
        else if (this.m_SelectedItem.m_Info.m_ItemType == ItemType.Split)
        {
            for (int i = 0; i < m_SplitInfos.Length; i++)
            {
                if (m_SplitInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName))
                {
                    CSInfo = m_SplitInfos[i]; break;
                }
            }
        }
        if (CSInfo != null) return true;
        Debug.LogWarning("不存在组合／拆解道具：" + m_SelectedItem.m_Info.m_ItemName);
        return false;
    }


    // 放大后的图像点击
    public void Btn_BigIconClick()
    {
        // Tips only preview, so clicking their picture does nothing.
        if (m_SelectedItem.m_Info.m_ItemType == ItemType.Tip) return;
        // When the preview was opened with no second item, the selection stands in for both parts;
        // a rule with an empty second part then removes it alone.
        if (m_LastItemSelect == null)
        {
            m_LastItemSelect = m_SelectedItem;
        }
        CSInfo cSInfo;
        if (!GetCSInfo(out cSInfo))
            return;
        if (string.IsNullOrEmpty(cSInfo.m_Part2Name))
        {
            RemoveItem(m_SelectedItem);
        }
        else
        {
            BagItem bagItem, bagItem2;
            if (m_SelectedItem.m_Info.m_ItemName.Equals(cSInfo.m_Part1Name))
            {
                bagItem = this.m_SelectedItem;
                bagItem2 = this.m_LastItemSelect;
            }
            else
            {
                bagItem = this.m_LastItemSelect;
                bagItem2 = this.m_SelectedItem;
            }
            if (cSInfo.m_Destroy1)
            {
                RemoveItem(bagItem);
            }
            if (cSInfo.m_Destroy2)
            {
                RemoveItem(bagItem2);
            }
        }
        // Results are built and added as in SelectItem, but here the first result ends up selected
        // and highlighted instead of cleared.
        ItemInfo[] array = new ItemInfo[cSInfo.m_CombiName.Length];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = GameDataManager.GetItemInfo(cSInfo.m_CombiName[i]);
        }
        Sort();
        BagItem item = GetItem(array[0]);
        for (int j = 1; j < array.Length; j++)
            GetItem(array[j]);
        CloseBig();
        m_LastItemSelect = null;
        m_SelectedItem = item;
        item.Select();
    }

    public void Btn_CloseBig()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        CloseBig();
    }

    /// <summary>
    /// Opens the settings window and activates its m_HorizontalGo object.
    /// </summary>
    public void Btn_BackToStart()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting).m_HorizontalGo.SetActive(true);
    }

    /// <summary>
    /// Currently highlighted slot, or null; readable from outside but set only by this class.
    /// </summary>
    public BagItem m_SelectedItem { get; private set; }
    /// <summary>
    /// The earlier item of a pending combination, or the item whose preview is open; cleared by
    /// OpenBig and CloseBig.
    /// </summary>
    private BagItem m_LastItemSelect;
    private List<BagItem> m_ItemList = new List<BagItem>();

    /// <summary>
    /// Number of slots shown without scrolling: Init creates this many, and the scroll logic
    /// compares the filled count against it.
    /// </summary>
    private const int ItemCount = 5;
    /// <summary>
    /// Filled-slot count, raised in GetItem, lowered in RemoveItem and reset to zero by Clear.
    /// </summary>
    private int m_ItemCount = 0;
    private int m_ItemSpacing;
}
