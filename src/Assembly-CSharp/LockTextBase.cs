/*
 * Shows one number per text, which each click raises and wraps at m_MaxKey. The lock opens when
 * every number matches m_Key.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockTextBase : LockBase
{
    public Text[] m_Texts;
    public int[] m_Key;
    private int[] m_MyKey;
    public int m_MaxKey = 10;

    protected override void OpenInit()
    {
        for (int i = 0; i < m_Texts.Length; i++)
        {
            m_Texts[i].text = m_Key[i].ToString();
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
        // With the default m_MaxKey 10, a 9 becomes 0.
        m_MyKey[index] = ++m_MyKey[index] % m_MaxKey;
        m_Texts[index].text = m_MyKey[index].ToString();
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
                return;
        }
        LockOpen();
    }
}
