/*
 * Drives a stick that moves between cells of an m_RowCount by m_ColCount grid whose cells are
 * m_OffsetDis apart. Init records the starting cell and position. While dragging, movement locks
 * to the dominant axis once it passes a small threshold. On release the stick tweens back to its
 * cell or on to the next cell, and a step reports the new cell's key and its tween to m_Lock.
 * CalculateMinMax sets the inherited m_Min/m_Max one cell around the current cell, stopping at
 * grid edges.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class RockerPart : DragBase
{
    public LockRockerBase m_Lock;
    //搖桿上的觸發區
    internal Image m_Trigger;
    public int m_RowCount = 3;
    public int m_ColCount = 3;
    //兩個搖桿格子之間的距離
    public int m_OffsetDis = 100;
    //停頓範圍
    private float m_MinMoveDis;
    //移動速度
    private float m_MoveSpeed;
    //當前搖桿所在的格子座標
    public int m_NowRowIndex = 1;
    public int m_NowColIndex = 1;
    //默認格子位置
    private int m_DefaultRowIndex;
    private int m_DefaultColIndex;
    //默認搖桿位置
    protected Vector2 m_DefaultPos;
    //當前搖桿位置
    private Vector2 m_RegionPos;
    public override void Init()
    {
        base.Init();
        // Speed and threshold scale with cell spacing: with the default 100, the stick moves 200
        // units per second and a drag must pass 15 units before it counts as a move.
        m_MoveSpeed = m_OffsetDis * 2;
        m_MinMoveDis = m_OffsetDis * 0.15f;
        // m_RegionPos is the resting position of the current cell, and every drag offset is
        // measured from it.
        m_RegionPos = m_DefaultPos = m_trans.anchoredPosition;
        m_DefaultRowIndex = m_NowRowIndex;
        m_DefaultColIndex = m_NowColIndex;
        // The Image on this object is the drag hit area. Its raycastTarget is off during a drag
        // and comes back on when the snap tween completes, so the stick can't be grabbed again
        // while it is still settling.
        m_Trigger = GetComponent<Image>();
        CalculateMinMax();
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        //记录当前搖桿位置(當前搖桿所在的格子坐標)
        m_RegionPos = m_trans.anchoredPosition;
        //拖動的時候設置搖桿不接受射綫檢測(視覺射綫檢測)
        m_Trigger.raycastTarget = false;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        // m_NowPos is inherited and read after base.OnDrag. Its offset from the cell's resting
        // position decides axis locking.
        Vector2 disOffset = m_NowPos - m_RegionPos;
        //判斷用戶是條左右、上下拖動搖桿還是斜向拖動搖桿
        float mX = Mathf.Abs(disOffset.x);
        float mY = Mathf.Abs(disOffset.y);
        // Below the threshold on both axes the stick follows the pointer freely. Past it, the
        // weaker axis is pinned to the cell's coordinate so the stick slides along one line; a tie
        // locks to vertical.
        if (mX > m_MinMoveDis || mY > m_MinMoveDis)
        {
            if (mX > mY)
            {
                m_NowPos.y = m_RegionPos.y;
            }
            else
            {
                m_NowPos.x = m_RegionPos.x;
            }
        }
        m_trans.anchoredPosition = m_NowPos;
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        Vector2 disOffset = m_NowPos - m_RegionPos;
        float mX = Mathf.Abs(disOffset.x);
        float mY = Mathf.Abs(disOffset.y);
        // The dominant axis picks the direction. When both offsets are equal, including both zero,
        // the vertical branch runs.
        if (mX > mY)
        {
            //判断止者该区域是退回原点还是移动到下一个坐标
            if (mX < m_MinMoveDis)
            {
                // Snap-back time is proportional to the distance: 10 units at speed 200 takes 0.05
                // s.
                m_trans.DOAnchorPos(m_RegionPos, mX / m_MoveSpeed).OnComplete(() =>
                {
                    m_Trigger.raycastTarget = true;
                });
            }
            else
            {
                // The column index grows to the right along with x.
                if (disOffset.x > 0)
                {
                    m_NowColIndex++;
                    m_RegionPos.x += m_OffsetDis;
                }
                else
                {
                    m_NowColIndex--;
                    m_RegionPos.x -= m_OffsetDis;
                }
                // The tween covers the rest of one cell: a 40-unit drag with spacing 100 animates
                // the remaining 60 units in 0.3 s.
                Tweener tw = m_trans.DOAnchorPos(m_RegionPos, (m_OffsetDis - mX) / m_MoveSpeed).OnComplete(() =>
                {
                    m_Trigger.raycastTarget = true;
                });
                CalculateMinMax();
                // Cells are keyed row-major: row 1, column 2 in a 3-column grid gives 1*3+2 = 5.
                // The running tween is handed over with the key.
                int key = m_NowColIndex + m_NowRowIndex * m_ColCount;
                m_Lock.AddMyKey(key, tw);
            }
        }
        else
        {
            //判断止者该区域是退回原点还是移动到下一个坐标
            if (mY < m_MinMoveDis)
            {
                m_trans.DOAnchorPos(m_RegionPos, mY / m_MoveSpeed).OnComplete(() =>
                {
                    m_Trigger.raycastTarget = true;
                });
            }
            else
            {
                if (disOffset.y > 0)
                {
                    // Rows are counted downward, so dragging up (positive y) lowers the row index
                    // while raising y.
                    m_NowRowIndex--;
                    m_RegionPos.y += m_OffsetDis;
                }
                else
                {
                    m_NowRowIndex++;
                    m_RegionPos.y -= m_OffsetDis;
                }
                Tweener tw = m_trans.DOAnchorPos(m_RegionPos, (m_OffsetDis - mY) / m_MoveSpeed).OnComplete(() =>
                {
                    m_Trigger.raycastTarget = true;
                });
                CalculateMinMax();
                int key = m_NowColIndex + m_NowRowIndex * m_ColCount;
                m_Lock.AddMyKey(key, tw);
            }
        }
    }
    /// <summary>
    /// 重置搖桿
    /// </summary>
    public void ResetRocker()
    {
        // Restores the cell indices and position recorded in Init, jumping there without a tween,
        // and re-enables the hit area.
        m_Trigger.raycastTarget = true;
        m_NowColIndex = m_DefaultColIndex;
        m_NowRowIndex = m_DefaultRowIndex;
        m_RegionPos = m_trans.anchoredPosition = m_DefaultPos;
        CalculateMinMax();
    }
    /// <summary>
    /// 计算当前有效遥杆移动坐标
    /// </summary>
    private void CalculateMinMax()
    {
        // Each bound starts at the cell's position and is widened by one spacing only toward a
        // neighbour that exists; at column 0, m_Min.x stays at the current x. Because rows run
        // downward, a row below lowers m_Min.y and a row above raises m_Max.y.
        m_Max = m_Min = m_RegionPos;
        if (m_NowColIndex < m_ColCount - 1)
        {
            m_Max.x += m_OffsetDis;
        }
        if (m_NowColIndex > 0)
        {
            m_Min.x -= m_OffsetDis;
        }
        if (m_NowRowIndex < m_RowCount - 1)
        {
            m_Min.y -= m_OffsetDis;
        }
        if (m_NowRowIndex > 0)
        {
            m_Max.y += m_OffsetDis;
        }
    }
}
