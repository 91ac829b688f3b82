/*
 * Cycles every trigger through one shared sprite list and opens the lock when each shows its m_Key
 * sprite. On opening it also plays the gear sound, snaps the sprites to the solution and sets two
 * operation flags. A bottom banner is shown while the lock is open.
 */
using UnityEngine;

public class LockSpriteBase : LockBase
{
    public Sprite[] m_Sprites;
    public int[] m_Key;
    private int[] m_MyKey;

    protected override void OpenInit()
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].sprite = m_Sprites[m_Key[i]];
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
        m_MyKey[index]++;
        // Wraps to the first sprite after the last; with 4 sprites the index goes 3 to 0.
        if (m_MyKey[index] == m_Sprites.Length)
        {
            m_MyKey[index] = 0;
        }
        m_Triggers[index].sprite = m_Sprites[m_MyKey[index]];

        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
                return;
        }
        LockOpen();
    }

    public override void LockOpen()
    {
        base.LockOpen();
        SoundManager.Instance.PlayEffect(SoundName.gear);

        // Puts every trigger on its key sprite, which matters when LockOpen is called without the
        // puzzle having been solved by clicks.
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].sprite = m_Sprites[m_Key[i]];
        }

        // Each flag is saved only the first time it is missing.
        if (!GameDataManager.GetOpreationData("M7FirstOpenStone1"))
        {
            GameDataManager.SaveOperationData("M7FirstOpenStone1");
        }

        if (!GameDataManager.GetOpreationData("GearGame"))
        {
            GameDataManager.SaveOperationData("GearGame");
        }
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
