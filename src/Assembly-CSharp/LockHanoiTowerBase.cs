/*
 * Runs a Hanoi-style puzzle where parts are dropped onto columns by their screen position.
 * CloseInit works out each column's drop box in world units. ChargeMove is called with a released
 * part: it finds the column under the part, moves the part from one column's m_MyKey list to the
 * other and reparents it. ChargeCorrect then checks every column against its m_Key sequence and
 * opens the lock when all of them match. Only the last part in a column's list keeps raycastTarget
 * on, so only the top part of a column can be picked up.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class LockHanoiTowerBase : LockBase
{
    public LockHaoiTowerInfo[] m_Infos;
    public HanoiTowerPart[] m_Parts;
    private RectTransform m_Trans;

    protected override void OpenInit()
    {
        for (int i = 0; i < m_Parts.Length; i++)
        {
            m_Parts[i].Init();
            m_Parts[i].m_Trigger.raycastTarget = false;
        }

        for (int i = 0; i < m_Infos.Length; i++)
        {
            LockHaoiTowerInfo info = m_Infos[i];
            for (int j = 0; j < info.m_Key.Length; j++)
            {
                // Parts are placed in key order and each is made first sibling, so the last entry
                // of m_Key ends up first in the layout.
                m_Parts[info.m_Key[j]].m_trans.SetParent(info.m_VerticalLayout);
                m_Parts[info.m_Key[j]].m_trans.SetAsFirstSibling();
            }
        }

        base.OpenInit();
    }

    protected override void CloseInit()
    {
        m_Trans = GetComponent<RectTransform>();
        Vector2 scale = UIRoot.Instance.transform.localScale;
        for (int i = 0; i < m_Infos.Length; i++)
        {
            Vector2 pos = m_Infos[i].m_VerticalLayout.transform.position;
            // sizeDelta is in local units, so it is multiplied by the root's scale to match world
            // positions; the box reaches half the width and 0.75 of the height on each side of the
            // centre. Example: sizeDelta (200, 400) at scale 0.01 gives an offset of (1, 3).
            Vector2 offSet = new Vector2(m_Infos[i].m_VerticalLayout.sizeDelta.x * scale.x * 0.5f, m_Infos[i].m_VerticalLayout.sizeDelta.y * scale.y * 0.75f);
            m_Infos[i].m_MinPos = pos - offSet;
            m_Infos[i].m_MaxPos = pos + offSet;
            for (int j = 0; j < m_Infos[i].m_MyKey.Count; j++)
            {
                m_Infos[i].m_MyKey[j].Init();
            }
        }
        base.CloseInit();
    }

    public override void LockOpen()
    {
        for (int i = 0; i < m_Parts.Length; i++)
        {
            m_Parts[i].m_Trigger.raycastTarget = false;
        }
        base.LockOpen();
    }

    public void ChargeMove(HanoiTowerPart Item)
    {
        Vector2 pos = Item.m_trans.position;
        int posIndex = -1;
        // The columns must be ordered left to right: the scan stops at the first column that
        // starts right of the part and keeps the last column whose span contains it.
        for (int i = 0; i < m_Infos.Length; i++)
        {
            if (pos.x < m_Infos[i].m_MinPos.x)
                break;
            if (pos.x > m_Infos[i].m_MaxPos.x)
                continue;

            posIndex = i;
        }

        // A part dropped outside every column, or above or below the chosen one, stays in its old
        // list.
        if (posIndex == -1)
            return;

        if (pos.y < m_Infos[posIndex].m_MinPos.y || pos.y > m_Infos[posIndex].m_MaxPos.y)
            return;

        int preIndex = Item.m_ColIndex;
        // Dropping onto the same column removes the part and adds it back, which makes it the last
        // entry again.
        m_Infos[preIndex].m_MyKey.Remove(Item);
        if (m_Infos[preIndex].m_MyKey.Count > 0)
        {
            m_Infos[preIndex].m_MyKey[m_Infos[preIndex].m_MyKey.Count - 1].m_Trigger.raycastTarget = true;
        }
        m_Infos[posIndex].m_MyKey.Add(Item);
        Item.m_ColIndex = posIndex;

        Item.m_trans.SetParent(m_Infos[posIndex].m_VerticalLayout);
        Item.m_trans.SetAsFirstSibling();

        // The part that was on top before this drop is now covered, so it stops taking clicks.
        if (m_Infos[posIndex].m_MyKey.Count >= 2)
        {
            m_Infos[posIndex].m_MyKey[m_Infos[posIndex].m_MyKey.Count - 2].m_Trigger.raycastTarget = false;
        }
        ChargeCorrect();
    }

    public void ChargeCorrect()
    {
       
        for (int i = 0; i < m_Infos.Length; i++)
        {
            if (m_Infos[i].m_Key.Length != m_Infos[i].m_MyKey.Count)
                return;

            for (int j = 0; j < m_Infos[i].m_Key.Length; j++)
            {
                // Order matters: list position j must hold the part whose m_Key equals m_Key[j].
                if(m_Infos[i].m_Key[j] != m_Infos[i].m_MyKey[j].m_Key)
                    return;
            }
        }
        LockOpen();
    }
}
