/*
 * Combination lock made of scrolling columns. Each click on a column advances its digit modulo
 * m_MaxKey and tweens the column to digit times m_ItemSpace. The lock opens once every digit in
 * m_MyKey equals m_Key. The opened state lays the columns out at the solution, and the closed
 * state resets every digit to zero.
 */
using UnityEngine;
using DG.Tweening;

public class LockSilderSound : LockBase
{
    public RectTransform[] m_ContentTrans;
    public int[] m_Key;
    private int[] m_MyKey;
    public int m_MaxKey = 10;
    public float m_ItemSpace;

    protected override void OpenInit()
    {
        for (int i = 0; i < m_Key.Length; i++)
        {
            m_ContentTrans[i].anchoredPosition = new Vector2(m_ContentTrans[i].anchoredPosition.x, m_Key[i] * m_ItemSpace);
        }

        base.OpenInit();
    }
    protected override void CloseInit()
    {
        m_MyKey = new int[m_Key.Length];
        base.CloseInit();
    }

    public override void Btn_TriggerClick(int index)
    {
        // Example: with m_MaxKey 10, a column at digit 9 wraps to 0.
        m_MyKey[index] = ++m_MyKey[index] % m_MaxKey;
        var t = m_ContentTrans[index].DOAnchorPosY(m_ItemSpace * m_MyKey[index], 0.1f);
        for (int i = 0; i < m_Key.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                return;
            }
        }
        // Opening waits until the clicked column's tween has finished, then LockOpen plays the
        // lock sound.
        t.OnComplete(LockOpen);
    }

    public override void LockOpen()
    {
        base.LockOpen();
        SoundManager.Instance.PlayEffect(SoundName.Lock);
    }

    public override void Open()
    {
        base.Open();
        AdManager.Instance.ShowBottmBanner();
    }

    public override void Close()
    {
        base.Close();
        AdManager.Instance.HidenBottomBanner();
    }
}
