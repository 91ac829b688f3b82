/*
 * Slides each part along m_Distance in whole steps, one step per click, wrapping after m_MaxKey
 * steps. CloseInit records the start positions, and the lock opens when every part's step count
 * equals its m_Key entry.
 */
using UnityEngine;
using DG.Tweening;

public class LockMoveBase : LockBase
{
    public RectTransform[] m_MoveTrans;
    public int m_MaxKey;
    public int[] m_Key;
    public Vector2 m_Distance;
    private Vector2[] m_RegionPos;
    private int[] m_MyKey;

    protected override void OpenInit()
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].raycastTarget = false;

            // Shifts from the current position, so the parts must still be at their start
            // positions.
            Vector2 offSetPos = m_Key[i] * m_Distance;

            m_MoveTrans[i].anchoredPosition = m_MoveTrans[i].anchoredPosition + offSetPos;
        }
        base.OpenInit();
    }

    protected override void CloseInit()
    {
        m_MyKey = new int[m_Key.Length];
        m_RegionPos = new Vector2[m_Triggers.Length];
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_RegionPos[i] = m_MoveTrans[i].anchoredPosition;
        }
        base.CloseInit();
    }

    public override void Btn_TriggerClick(int index)
    {
        // The step count cycles 0 to m_MaxKey - 1; with m_MaxKey 3 it goes 0, 1, 2, 0.
        m_MyKey[index] = ++m_MyKey[index] % m_MaxKey;
        Vector2 offSetPos = m_MyKey[index] * m_Distance;
        m_MoveTrans[index].DOAnchorPos(m_RegionPos[index] + offSetPos, 0.1f);

        // The check runs right after the tween starts, so LockOpen fires before the part has
        // finished moving.
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
                return;
        }
        LockOpen();
    }
}
