/*
 * Turns each trigger by a fixed angle per click, tracking a click count that wraps at m_MaxKey.
 * The lock opens when every count equals its m_Key entry.
 */
using UnityEngine;
using DG.Tweening;

public class LockRotateBase : LockBase
{
    private RectTransform[] m_Trans;
    public int m_MaxKey;
    public int[] m_Key;
    private int[] m_MyKey;
    private int m_Power;
    protected override void OpenInit()
    {
        m_Trans = new RectTransform[m_Triggers.Length];
        // Integer division; with m_MaxKey 4 each step is -90 degrees on z.
        m_Power = -360 / m_MaxKey;
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Trans[i] = m_Triggers[i].rectTransform;
            // Rotates relative to the current angle, so the triggers must start unrotated.
            m_Trans[i].Rotate(new Vector3(0, 0, m_Power * m_Key[i]));
        }
        base.OpenInit();
    }

    protected override void CloseInit()
    {
        m_MyKey = new int[m_Key.Length];
        m_Trans = new RectTransform[m_Triggers.Length];
        m_Power = -360 / m_MaxKey;
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Trans[i] = m_Triggers[i].rectTransform;
        }
        base.CloseInit();
    }

    public override void Btn_TriggerClick(int index)
    {
        m_MyKey[index] = ++m_MyKey[index] % m_MaxKey;
        // LocalAxisAdd adds the step to the current angle, so the trigger keeps turning the same
        // way.
        m_Trans[index].DORotate(new Vector3(0, 0, m_Power), 0.1f, RotateMode.LocalAxisAdd);
        // Checked as soon as the tween starts, not when it ends.
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
                return;
        }
        LockOpen();
    }
}
