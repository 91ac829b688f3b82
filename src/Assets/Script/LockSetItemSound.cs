/*
 * Runs a puzzle of slots filled from the bag. Each trigger i stores the index of an item in
 * m_ItemNames, saved per slot in mission data, with -1 meaning empty. CloseInit restores the
 * slots. Btn_TriggerClick places the selected bag item or gives a placed one back. The lock opens
 * once every slot j holds item j. m_CanGet decides whether a filled slot shows the item sprite or
 * hides its trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LockSetItemSound : LockBase
{
    // 物体名称数组
    public string[] m_ItemNames;
    // 图片数组
    public Sprite[] m_ItemSprites;
    // 用来判断 显示还是隐藏
    public bool m_CanGet;

    // 存储我设置的状态
    private int[] m_MyKey;
    // 放置物体的父物体
    private Window_Bag m_Bag;

    // 提示信息
    public string m_FailedTopTextId;

    /// <summary>
    /// Reads each slot's saved index under m_OpreationName + "Set" + i, defaulting to -1, then
    /// redraws the triggers before the base init; m_MyKey is sized by m_Triggers and must exist
    /// before any click.
    /// </summary>
    protected override void CloseInit ()
    {
        m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        // 初始化
        m_MyKey = new int[m_Triggers.Length];
        // 读取进度
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            m_MyKey[i] = GameDataManager.GetMissionData(m_OpreationName + "Set" + i, -1);
        }
        // 设置图片
        if (m_CanGet)
        {
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if(m_MyKey[i] == -1)
                {
                    continue;
                }
                m_Triggers[i].sprite = m_ItemSprites[m_MyKey[i]];
                m_Triggers[i].SetNativeSize();
                m_Triggers[i].Visiable();
            }
        }
        else
        {
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != -1)
                {
                    m_Triggers[i].Visiable(false);
                }
            }
        }

        base.CloseInit();
    }
    // 点击事件
    public override void Btn_TriggerClick (int index)
    {
        // The tip is only a hint: the code below still runs, so other matching items can still be
        // placed.
        if (m_MyKey[index] == -1 && !m_Bag.IsSelect("M7Yin") && !m_Bag.IsSelect("M7Yang"))
        {
            if (!string.IsNullOrEmpty(m_FailedTopTextId))
            {
                UIRoot.Instance.ShowTop(m_FailedTopTextId);
            }
        }

        if (m_MyKey[index] == -1)   // 如果设置的空着  放置物体
        {
            if (m_Bag.m_SelectedItem == null)
            {
                return;
            }
            // The item's position in m_ItemNames is what the slot stores and which sprite it
            // shows.
            string itemName = m_Bag.m_SelectedItem.m_Info.m_ItemName;
            int i = 0;
            bool found = false;
            for (; i < m_ItemNames.Length; i++)
            {
                if (m_ItemNames[i] == itemName)
                {
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                return;
            }
   
            if (m_CanGet)           // 如果是获取的
            {
                m_Triggers[index].sprite = m_ItemSprites[i];
                m_Triggers[index].SetNativeSize();
                m_Triggers[index].Show();
            }
            else
            {
                // 如果不当前位置的物体
                if (i != index)
                {
                    return;
                }
                // Without m_CanGet a slot accepts only its own item, e.g. slot 2 takes only
                // m_ItemNames[2], and then hides.
                m_Triggers[index].Show(false);
            }
  
            
            // Saving, consuming and recording happen only for an accepted item; the saved text is
            // the item index.
            GameDataManager.SaveMissionData(m_OpreationName + "Set" + index, i.ToString());

            m_Bag.UseItem();

            m_MyKey[index] = i;

            // 判断
            for (int j = 0; j < m_MyKey.Length; j++)
            {
                // Any slot not holding its own index, including an empty -1, stops the check, so
                // the lock opens on the placement that completes the set.
                if (m_MyKey[j] != j)
                {
                    return;
                }
            }
            SoundManager.Instance.PlayEffect(SoundName.Woodendoor);
            LockOpen();
        }
        else                    // 获取物体
        {
            // 获取的设置的物体
            ItemInfo info = GameDataManager.GetItemInfo(m_ItemNames[m_MyKey[index]]);
            // A filled slot returns its item to the bag and is cleared both in the save and in
            // m_MyKey.
            m_Bag.GetItem(info);

            GameDataManager.SaveMissionData(m_OpreationName + "Set" + index, "-1");
            m_MyKey[index] = -1;
            m_Triggers[index].Hide();
        }
    }
    public override void Open()
    {
        base.Open();
        AdManager.Instance.ShowBottmBanner();
    }
    public override void Close()
    {
        base.Close();
        AdManager.Instance.HidenBottomBanner();
    }
}
