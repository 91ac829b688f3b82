/*
 * Waits for m_Lock to open, then starts chat paragraph m_ParagraphId and disables itself. If the
 * lock is already open when the component is enabled, it only disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 当锁打开时发出对话
/// </summary>
public class ComponentLockChat : MonoBehaviour
{
    public LockBase m_Lock;
    public string m_ParagraphId;

   

    private void OnEnable()
    {
        if (!m_Lock.m_LockOpend)
        {
            StartCoroutine(ChargeCondition());
        }
        else
        {
            enabled = false;
        }
    }

    IEnumerator ChargeCondition()
    {
        while (!m_Lock.m_LockOpend)
        {
            // Checks the lock again once per frame.
            yield return 0;
        }
        Window_Chat.GetWindow().StartChat(m_ParagraphId);
        enabled = false;
    }
}
