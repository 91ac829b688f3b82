/*
 * Runs a jigsaw lock in which pieces are dragged onto target points. Each piece's
 * LockJigsawDragItem forwards its drag events here. DragMove clamps the piece to the item's
 * bounds. DragEnd snaps a piece that lands within tolerance and turns off its raycast. Once every
 * trigger is disabled, LockOpen runs. The code expects exactly seven pieces: Start, LockReset and
 * LockOpen all loop a fixed seven times.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LockJigsawBase : LockBase
{
    /// <summary>
    /// 拖动到目标位的的误差
    /// </summary>
    public float m_Tolerance;

    /// <summary>
    /// 当前拖动的物体
    /// </summary>
    private RectTransform m_DragItemTrans;
    private Vector2[] beginPos = new Vector2[7];

    public override void Init(params string[] itemName)
    {
        base.Init(itemName);

        for (int i = 0; i < m_Triggers.Length; ++i)
        {
            // Every trigger must carry a LockJigsawDragItem, which needs this lock reference
            // before any drag event arrives.
            m_Triggers[i].GetComponent<LockJigsawDragItem>().Init(this);
        }
    }
    private void Start()
    {
        // The first seven triggers must exist; fewer would fail here with an index error.
        for (int i = 0; i < 7; ++i)
        {
            beginPos[i] = m_Triggers[i].rectTransform.position;

        }
        // A saved "LockGame7" operation puts every piece straight onto its target, but the
        // raycasts stay on.
        if (GameDataManager.GetOpreationData("LockGame7"))
        {
            for (int i = 0; i < 7; ++i)
            {
                m_Triggers[i].rectTransform.anchoredPosition = m_Triggers[i].GetComponent<LockJigsawDragItem>().m_TargetPos;
            }

        }
    }
    public override void LockReset()
    {
        for (int i = 0; i < 7; ++i)
        {
            // Pieces return to their recorded starting positions, and turning the raycasts back on
            // makes them draggable and counts them as unplaced again.
            m_Triggers[i].rectTransform.position = beginPos[i];
            m_Triggers[i].raycastTarget = true;
        }
    }
    /// <summary>
    /// 开始拖动扳手
    /// </summary>
    /// <param name="Item"></param>
    public void DragBegin(LockJigsawDragItem Item)
    {
        m_DragItemTrans = Item.GetComponent<RectTransform>();
        m_DragItemTrans.SetAsLastSibling();
    }

    /// <summary>
    /// 移动扳手
    /// </summary>
    /// <param name="Item"></param>
    public void DragMove(LockJigsawDragItem Item, Vector2 Delta)
    {
        m_DragItemTrans.anchoredPosition += Delta * 1;

        Vector2 pos = m_DragItemTrans.anchoredPosition;
        pos.x = Mathf.Clamp(pos.x, Item.m_MinPos.x, Item.m_MaxPos.x);
        pos.y = Mathf.Clamp(pos.y, Item.m_MinPos.y, Item.m_MaxPos.y);
        m_DragItemTrans.anchoredPosition = pos;
    }

    /// <summary>
    /// 结束拖动扳手
    /// </summary>
    /// <param name="Item"></param>
    public void DragEnd(LockJigsawDragItem Item)
    {
        //判断是否在目标位置容差范围内
        if ((Mathf.Abs((m_DragItemTrans.anchoredPosition - Item.m_TargetPos).x) <= m_Tolerance)
            && (Mathf.Abs((m_DragItemTrans.anchoredPosition - Item.m_TargetPos).y) <= m_Tolerance))
        {
            //目标为开锁点
            Item.GetComponent<Image>().raycastTarget = false;
            // A drop counts only when both the x and y offsets from the target are within
            // m_Tolerance. The raycast is then turned off, and the piece tweens onto the exact
            // target over 0.25.
            m_DragItemTrans.DOAnchorPos(Item.m_TargetPos, 0.25f).OnComplete
                (
                    () =>
                    {
                        // Any trigger that still accepts raycasts is unplaced, so the check stops
                        // there. Only the snap of the last piece reaches LockOpen.
                        for (int i = 0; i < m_Triggers.Length; ++i)
                        {
                            if (m_Triggers[i].raycastTarget == true)
                            {
                                return;
                            }
                        }
                        LockOpen();
                    }
                );
        }
    }

    public override void LockOpen()
    {
        // After the base opening, all seven pieces are forced onto their targets, so the solved
        // picture also shows when opening is triggered some other way.
        base.LockOpen();
        for (int i = 0; i < 7; ++i)
        {
            m_Triggers[i].rectTransform.anchoredPosition = m_Triggers[i].GetComponent<LockJigsawDragItem>().m_TargetPos; 
        }
    }
}
