/*
 * Toggles triggers in and out of a selection, and opens the lock when the selection holds exactly
 * as many entries as m_Key, all of them from m_Key.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LockSelectBase : LockBase
{
    public List<int> m_Key;

    private List<int> m_MyKey = new List<int>();
    protected override void OpenInit()
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].color = Color.grey;
        }
        base.OpenInit();
    }

    public override void Btn_TriggerClick(int index)
    {
        if (m_MyKey.Contains(index))
        {
            m_MyKey.Remove(index);
            // Grey marks a selected trigger and white an unselected one.
            m_Triggers[index].color = Color.white;
        }
        else
        {
            m_MyKey.Add(index);
            m_Triggers[index].color = Color.grey;
        }

        // Order is ignored: for key {1, 4}, selecting 4 and then 1 opens the lock.
        if (m_MyKey.Count == m_Key.Count)
        {
            for (int i = 0; i < m_MyKey.Count; i++)
            {
                if (!m_Key.Contains(m_MyKey[i]))
                    return;
            }
            LockOpen();
        }
    }
}
