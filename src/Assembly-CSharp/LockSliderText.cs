/*
 * Scrolls a vertical strip in each column one item height per click, with the value wrapping at
 * m_MaxKey. The lock opens once every column shows its m_Key value.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LockSliderText : LockBase
{
    public RectTransform[] m_ContentTrans;
    public int[] m_Key;
    private int[] m_MyKey;
    public float m_ItemSpace;
    public int m_MaxKey = 10;
    protected override void OpenInit()
    {
        for (int i = 0; i < m_Key.Length; i++)
        {
            // Sets the solved strip positions directly, without a tween.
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
        m_MyKey[index] = ++m_MyKey[index] % m_MaxKey;

        // Example: with m_ItemSpace 50, value 3 scrolls the strip to y 150.
        Tweener tweener = m_ContentTrans[index].DOAnchorPosY(m_ItemSpace * m_MyKey[index], 0.1f);

        for (int i = 0; i < m_Key.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
                return;
        }

        // Here the lock opens only when the last scroll finishes, so the final value is visible
        // first.
        tweener.OnComplete(LockOpen);
    }
}
