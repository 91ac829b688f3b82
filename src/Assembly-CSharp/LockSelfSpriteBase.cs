/*
 * Cycles each trigger through its own sprite list, and opens the lock when every trigger shows its
 * m_Key sprite.
 */
using UnityEngine;

[System.Serializable]
public class SelfSprite
{
    public Sprite[] m_Sprites;
}

public class LockSelfSpriteBase : LockBase 
{
    public SelfSprite[] m_SelfSprites;
    public int[] m_Key;
    /// <summary>
    /// Serialized start state, so each trigger can begin on a different sprite.
    /// </summary>
    public int[] m_MyKey;

    protected override void OpenInit()
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].sprite = m_SelfSprites[i].m_Sprites[m_Key[i]];
        }
        base.OpenInit();
    }

    protected override void CloseInit()
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].sprite = m_SelfSprites[i].m_Sprites[m_MyKey[i]];
        }
        base.CloseInit();
    }

    public override void Btn_TriggerClick(int index)
    {
        // Wraps at this trigger's own sprite count; with 3 sprites, 0 to 1 to 2 to 0.
        m_MyKey[index] = ++m_MyKey[index] % m_SelfSprites[index].m_Sprites.Length;
        m_Triggers[index].sprite = m_SelfSprites[index].m_Sprites[m_MyKey[index]];
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
                return;
        }
        LockOpen();
    }
}
