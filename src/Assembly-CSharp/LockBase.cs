/*
 * A base class for puzzle locks shown as pop-ups. Init takes an optional bag item name and reads
 * whether the lock's operation is saved as done. It then lays out either the opened look
 * (OpenInit, with instant alpha changes) or the closed look (CloseInit, which is empty here and
 * left to subclasses). LockOpen saves the operation and raises the saved tip progress. It also
 * removes the listed bag items, fades and toggles the listed images, and hides the common window's
 * skip and reset buttons.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 谜题锁基类
/// </summary>
public class LockBase : PopBase
{
    /// <summary>
    /// 触发区（点击、拖动的部件）
    /// </summary>
    public Image[] m_Triggers = new Image[0];
    /// <summary>
    /// 操作名：开锁的存档键，也是Set、Pos、SetItem存档的前缀
    /// </summary>
    public string m_OpreationName;
    /// <summary>
    /// 打开此界面的背包物品（Init的第一个参数）
    /// </summary>
    public string m_BagItemName;
    /// <summary>
    /// 开锁后的提示进度
    /// </summary>
    public int m_TipIndex;
    /// <summary>
    /// 开锁后删除的背包物品
    /// </summary>
    public string[] m_DeleteItemNames = new string[0];
    /// <summary>
    /// 开锁后渐隐的Image
    /// </summary>
    public Image[] m_HideImages = new Image[0];
    /// <summary>
    /// 开锁后渐显的Image
    /// </summary>
    public Image[] m_ShowImages = new Image[0];
    /// <summary>
    /// 开锁后可见的Image
    /// </summary>
    public Image[] m_VisiableImages = new Image[0];
    /// <summary>
    /// 开锁后不可见的Image
    /// </summary>
    public Image[] m_InVisiableImages = new Image[0];
    /// <summary>
    /// 开锁后射线为True的Image
    /// </summary>
    public Image[] m_RayCastTrueImages = new Image[0];
    /// <summary>
    /// 开锁后射线为False的Image
    /// </summary>
    public Image[] m_RayCastFalseImages = new Image[0];
    /// <summary>
    /// 开锁后关闭界面
    /// </summary>
    public bool m_CompleteClose;
    /// <summary>
    /// 锁已打开
    /// </summary>
    [HideInInspector]
    public bool m_LockOpend;

    public override void Init(params string[] paramters)
    {
        // When no parameter is passed, m_BagItemName keeps its serialized or previous value.
        if (paramters.Length > 0)
            m_BagItemName = paramters[0];
        // Only the saved flag picks the layout, so a lock opened in an earlier session comes up
        // already opened.
        m_LockOpend = GameDataManager.GetOpreationData(m_OpreationName);
        if (m_LockOpend)
            OpenInit();
        else
            CloseInit();
    }

    /// <summary>
    /// 已开锁的样子：各Image如开锁后，触发区不可点击
    /// </summary>
    protected virtual void OpenInit()
    {
        // Does the same as LockOpen but without tweens: hidden images go straight to alpha 0 and
        // shown ones to 1, so reopening the pop does not replay the fades.
        for (int i = 0; i < m_Triggers.Length; i++)
            m_Triggers[i].raycastTarget = false;
        for (int i = 0; i < m_HideImages.Length; i++)
            m_HideImages[i].InVisiable();
        for (int i = 0; i < m_ShowImages.Length; i++)
            m_ShowImages[i].Visiable();
        for (int i = 0; i < m_VisiableImages.Length; i++)
            m_VisiableImages[i].Visiable();
        for (int i = 0; i < m_InVisiableImages.Length; i++)
            m_InVisiableImages[i].InVisiable();
        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
            m_RayCastTrueImages[i].raycastTarget = true;
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            m_RayCastFalseImages[i].raycastTarget = false;
    }

    /// <summary>
    /// 未开锁的样子（界面本来的样子，子类读取进度）
    /// </summary>
    protected virtual void CloseInit()
    {
    }

    /// <summary>
    /// 开锁
    /// </summary>
    public virtual void LockOpen()
    {
        GameDataManager.SaveOperationData(m_OpreationName);
        // Tip progress only moves forward. If the saved TipIndex is 3 (it defaults to 1 when
        // nothing is saved), a lock with m_TipIndex 2 leaves it at 3, while one with 5 saves 5.
        if (m_TipIndex > GameDataManager.GetMissionData("TipIndex", 1))
        {
            GameDataManager.SaveMissionData("TipIndex", m_TipIndex.ToString());
        }
        //删除
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // Each listed name is passed to the bag window's DeleteItem. The bag window is fetched
        // even when the list is empty.
        for (int i = 0; i < m_DeleteItemNames.Length; i++)
        {
            bag.DeleteItem(m_DeleteItemNames[i]);
        }
        // The triggers stop taking clicks, so the solved lock cannot be operated again.
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].raycastTarget = false;
        }
        //消失的Image
        for (int i = 0; i < m_HideImages.Length; i++)
        {
            // Hide and Show start half-second fades. The visibility and raycast changes below take
            // effect at once.
            m_HideImages[i].Hide();
        }
        //显示的Image
        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].Show();
        }
        //可见的Image
        for (int i = 0; i < m_VisiableImages.Length; i++)
        {
            m_VisiableImages[i].Visiable();
        }
        //不可见的Image
        for (int i = 0; i < m_InVisiableImages.Length; i++)
        {
            m_InVisiableImages[i].InVisiable();
        }
        //射线为True的Image
        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
        {
            m_RayCastTrueImages[i].raycastTarget = true;
        }
        //射线为False的Image
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }
        // This in-memory flag now matches the operation saved at the top of the method.
        m_LockOpend = true;
        //关闭界面
        if (m_CompleteClose)
        {
            // Closing waits for a delay of 1 through CoroutineManager. ClosePop then closes
            // whichever pop is topmost at that moment.
            CoroutineManager.Instance.DelayStart(1, () =>
            {
                MissionManager.Instance.ClosePop();
            });
        }
        // Once the lock is solved, the common window's skip and reset buttons are both hidden.
        Window_Common common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
        common.HideSkipBtn();
        common.HideResetBtn();
    }

    /// <summary>
    /// 点击触发区
    /// </summary>
    public virtual void Btn_TriggerClick(int index)
    {
    }

    /// <summary>
    /// 重置（Window_Common的重置按钮）
    /// </summary>
    public virtual void LockReset()
    {
    }
}
