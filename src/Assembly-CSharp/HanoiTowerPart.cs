/*
 * Tower of Hanoi lock pieces. Each column record holds its correct block order, the blocks now on
 * it, its layout and a world-space drop box. Each block can be dragged anywhere. When the block is
 * released it hands itself to its lock's ChargeMove, and its position is then set back to where
 * the drag began.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// 汉诺塔的一根柱子
/// </summary>
[System.Serializable]
public class LockHaoiTowerInfo
{
    /// <summary>
    /// 正确的块（m_Parts的序号）
    /// </summary>
    public int[] m_Key;
    /// <summary>
    /// 柱子上现在的块
    /// </summary>
    public List<HanoiTowerPart> m_MyKey;
    public RectTransform m_VerticalLayout;
    /// <summary>
    /// 放下的范围（世界坐标）
    /// </summary>
    public Vector2 m_MinPos, m_MaxPos;
}

/// <summary>
/// 汉诺塔的一块
/// </summary>
public class HanoiTowerPart : DragBase
{
    /// <summary>
    /// This lock judges every drop, so it must be assigned before the first drag ends.
    /// </summary>
    public LockHanoiTowerBase m_Lock;
    /// <summary>
    /// 所在柱子
    /// </summary>
    public int m_ColIndex;
    /// <summary>
    /// 块的编号
    /// </summary>
    public int m_Key;
    internal Image m_Trigger;
    private Vector2 m_BeginPos;

    public override void Init()
    {
        base.Init();
        m_Trigger = GetComponent<Image>();
        //可拖到任意处，放下后由锁判断
        m_Min = new Vector2(float.MinValue, float.MinValue);
        m_Max = new Vector2(float.MaxValue, float.MaxValue);
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        // Read after base.OnBeginDrag has set m_NowPos, so this is the block's position when the
        // drag started.
        m_BeginPos = m_NowPos;
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        // ChargeMove is called while the block still sits at the drop point. The position is reset
        // only afterwards.
        m_Lock.ChargeMove(this);
        //回到柱子上的位置（换了柱子时由排列决定）
        m_trans.anchoredPosition = m_BeginPos;
    }
}
