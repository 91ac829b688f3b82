using UnityEngine;

/// <summary>
/// 场景中的操作（点击后播放动画、得到或用掉物品）
/// </summary>
public class OperationBase : MonoBehaviour
{
    /// <summary>
    /// 0未完成 1已完成
    /// </summary>
    [HideInInspector]
    public int m_Value;
    /// <summary>
    /// 操作名（存档键）
    /// </summary>
    public string m_OpreationName;
    /// <summary>
    /// 需要选中的背包物品
    /// </summary>
    public string m_NeedSelectItemName;
    /// <summary>
    /// 没选中所需物品时的提示
    /// </summary>
    public string m_FailedTopTextId;
    /// <summary>
    /// 完成后得到的物品
    /// </summary>
    public string[] m_GetItemNames = new string[0];
    /// <summary>
    /// 完成后用掉的物品
    /// </summary>
    public string[] m_DeleteItemNames = new string[0];

    public virtual void Init()
    {
        m_Value = GameDataManager.GetOpreationData(m_OpreationName) ? 1 : 0;
    }

    /// <summary>
    /// 动画播完：记录操作完成
    /// </summary>
    public virtual void CompleteTween()
    {
        GameDataManager.SaveOperationData(m_OpreationName);
    }

    /// <summary>
    /// 动画倒放回起点：撤销操作
    /// </summary>
    public virtual void FlipTween()
    {
        GameDataManager.SaveMissionData(m_OpreationName, "0");
    }
}
