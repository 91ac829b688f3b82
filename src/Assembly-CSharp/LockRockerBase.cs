/*
 * Builds a code from rocker moves that AddMyKey appends as digits, and compares it with m_Key once
 * it is long enough.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LockRockerBase : LockBase {
    public RockerPart m_Rocker;
    public string m_Key;
    private string m_MyKey;

    protected override void OpenInit()
    {
        base.OpenInit();
        m_Rocker.Init();
        m_Rocker.m_Trigger.raycastTarget = false;
    }

    protected override void CloseInit()
    {
        base.CloseInit();
        m_Rocker.Init();
    }

    public void AddMyKey(int Key,Tweener Tweener)
    {
        // The first append onto the unset string just gives the digit itself.
        m_MyKey += Key;
        if (m_MyKey.Length >= m_Key.Length)
        {
            // Example: with m_Key "312", the moves 3, 1, 2 open the lock, while 3, 2, 1 clear the
            // input and reset the rocker when the tween finishes.
            if (m_MyKey == m_Key)
            {
                LockOpen();
                // Passing null removes any completion callback from the tween.
                Tweener.OnComplete(null);
            }
            else
            {
                m_MyKey = string.Empty;
                Tweener.OnComplete(() =>
                {
                    m_Rocker.ResetRocker();
                });
            }
        }
    }
}
