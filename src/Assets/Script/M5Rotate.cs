/*
 * A gear lock: each trigger image is a gear that turns one step per tap, and m_MaxKey steps make a
 * full turn. When every gear's count equals its m_Key entry, the lights show and the lock opens.
 * OpenInit turns the gears straight to their m_Key positions, CloseInit sets every count to zero,
 * and the bottom banner is shown while the lock is open.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class M5Rotate : LockBase
{
    private RectTransform[] m_Trans;

    // 最大数
    public int m_MaxKey;

    // 正确顺序
    public int[] m_Key;

    // 自己设置的顺序
    private int[] m_MyKey;

    private int m_Power;
    //显示的灯光
    public Image[] LightImage;
    /*
     * 有几个齿轮供我点击
     * 所有字段和方法尽管放心使用
     */
    protected override void OpenInit ()
    {
        // 获取齿轮Rect
        m_Trans = new RectTransform[m_Triggers.Length];
        // Degrees per step, by integer division: with m_MaxKey 8 this is -45, so a key of 3 turns
        // its gear -135.
        m_Power = (-360) / m_MaxKey;
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Trans[i] = m_Triggers[i].rectTransform;
            // 根据数字确定角度
            m_Trans[i].Rotate(new Vector3(0, 0, m_Power * m_Key[i]));
        }
        base.OpenInit();
    }
    protected override void CloseInit ()
    {
        // 初始化我设置的数组
        m_MyKey = new int[m_Key.Length];
        // 获取齿轮Rect
        m_Trans = new RectTransform[m_Triggers.Length];
        m_Power = (-360) / m_MaxKey;

        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Trans[i] = m_Triggers[i].rectTransform;
        }
        base.CloseInit();
    }
    /*
     * 点击事件
     * 所有字段和方法尽管放心使用
     */
    public override void Btn_TriggerClick (int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.Rotatingdisk);
        // The prefix increment stores the new count, and the modulo wraps it: with m_MaxKey 4,
        // count 3 becomes 0 as the gear turns a fourth -90 and is back where it began.
        m_MyKey[index] = (++ m_MyKey[index]) % m_MaxKey;

        m_Trans[index].DORotate(new Vector3(0, 0, m_Power), 0.1f, RotateMode.LocalAxisAdd);

        // Any gear that differs from m_Key ends the tap here.
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                return;
            }
        }
        //除开最后一个，全部显示光芒
        for (int i = 0; i <LightImage.Length-1; i++)
        {
            LightImage[i].Show();
        }
        //全部失去点击事件
        for(int i=0;i<m_Triggers.Length;i++)
        {
            // With raycasts off, the solved gears can no longer be turned while the last light
            // fades in.
            m_Triggers[i].raycastTarget = false;
        }
        SoundManager.Instance.PlayEffect(SoundName.Lock);
        //最后一个灯光延迟显示
        LightImage[7].DOFade(1, 1f).OnComplete(LockOpen);
    }
    public override void Open ()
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
