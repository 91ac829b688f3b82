/*
 * Runs the in-game HUD: the gold counter, optional skip and reset buttons, a tap ripple and two
 * idle timers. Update ticks every frame: it plays SoundName.randomMusic every 60 seconds, shows a
 * guide finger after 30 seconds when the guide is on and no other window is open, refreshes the
 * gold text, and spawns the click effect on taps. The buttons that open the help, store or setting
 * windows set GameDataManager.OtherOpen and hide the finger. This pauses the finger timer until a
 * window such as Window_Setting or Window_Store clears the flag on close. The skip and reset
 * buttons act only while a callback has been supplied through ShowSkipBtn or ShowResetBtn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class Window_Common : WindowBase
{
    public Image m_SkipImage;
    public Image m_SkipNeedGold;
    public Text m_SkipText;
    public RectTransform m_ClickEffectTrans;
    private Sequence m_ClickTweener;
    private string m_MissionNameID;
    private Action m_SkipCallBack;
    private int m_SkipNum;
    public Text m_GoldCount;
    public Image m_ResetImage;
    private Action m_ResetCallBack;
    /// <summary>
    /// Seconds until the next randomMusic effect; reset to 60 after each play.
    /// </summary>
    public float soundTimer = 60;
    /// <summary>
    /// Seconds of idle time before the guide finger is shown; reset to 30.
    /// </summary>
    float fingerTimer = 30;

    public override void Init(WindowName Name)
    {
        base.Init(Name);

        // Sequence: a 0.5 s linear full spin, with scale-to-zero and fade-to-transparent both
        // starting at 0.1 s and lasting 0.4 s, so all three finish together. AutoKill is off so
        // Restart can replay the sequence on every tap.
        m_ClickTweener = DOTween.Sequence().Append(m_ClickEffectTrans.DORotate(new Vector3(0, 0, -360), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear)).Insert(0.1f, m_ClickEffectTrans.DOScale(Vector3.zero, 0.4f)).Insert(0.1f, m_ClickEffectTrans.GetComponent<Image>().DOFade(0, 0.4f)).SetAutoKill(false);
        // Jumping to the end leaves the effect shrunk and transparent until the first tap.
        m_ClickTweener.Complete();
    }

    void Update()
    {
        if (soundTimer > 0)
        {
            soundTimer -= Time.deltaTime;
        }
        if (soundTimer < 0)
        {
            SoundManager.Instance.PlayEffect(SoundName.randomMusic);
            soundTimer = 60;
        }

       


        // The finger countdown runs only when the guide is enabled, no SaveTime flag is pending
        // and no other window is open. While OtherOpen is true the timer holds its value.
        if (GameDataManager.GetSetttingData("HasGuide", false) && !GameDataManager.SaveTime && !GameDataManager.OtherOpen)
        {
            if (fingerTimer > 0)
            {
                fingerTimer -= Time.deltaTime;
            }

            if (fingerTimer < 0)
            {
                UIRoot.Instance.m_Guide.TipFinger(new Vector2(400, 250));

                fingerTimer = 30;
            }
        }

        else if (GameDataManager.GetSetttingData("HasGuide", false) && GameDataManager.SaveTime)
        {
            // A pending SaveTime restarts the 30 second wait once and clears itself, after which
            // the first branch resumes counting.
            fingerTimer = 30;
            GameDataManager.SaveTime = false;
        }

        // The gold label is rewritten every frame, so it follows Gold without explicit refresh
        // calls.
        RefreshTotalGold();

        if (Input.GetMouseButtonDown(0))
        {
            ShowClickEffect();
        }
    }

    public void ShowClickEffect()
    {
        PointerEventData pointData = new PointerEventData(EventSystem.current);
        pointData.position = Input.mousePosition;

        List<RaycastResult> uiRaycastResultCache = new List<RaycastResult>();
        UIRoot.Instance.m_GraphicRaycast.Raycast(pointData, uiRaycastResultCache);

        // Any UI graphic under the pointer suppresses the effect, so taps on buttons do not show
        // the ripple.
        if (uiRaycastResultCache.Count > 0)
            return;

        // Places the effect at the tap's world position from the main camera and replays the
        // sequence from its start.
        m_ClickEffectTrans.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        m_ClickTweener.Restart();
    }

    public void RefreshTotalGold()
    {
        m_GoldCount.text = GameDataManager.Gold.ToString();
    }

    public void RefreshName(MissionBase Mission)
    {
        // Offsets the mission's name value by the MissionName1 text ID and keeps the result as a
        // string key.
        m_MissionNameID = (Mission.m_MissionName + (int)TextID.MissionName1).ToString();
    }

    public void RefreshLanguageText()
    {
      
    }

    #region 跳关

    public void ShowSkipBtn(int SkipNum, Action SkipCallBack)
    {
        m_SkipNeedGold.enabled = m_SkipImage.enabled = m_SkipText.enabled = true;
        // The stored cost and action are later handed to Window_CW.ShowSkipConfirm by Btn_Skip.
        m_SkipCallBack = SkipCallBack;
        m_SkipNum = SkipNum;
        m_SkipText.text = SkipNum.ToString();
    }

    #endregion

    #region 重置

    public void ShowResetBtn(Action ResetCallBack)
    {
        m_ResetImage.enabled = true;
        m_ResetCallBack = ResetCallBack;
    }

    public void HideResetBtn()
    {
        m_ResetImage.enabled = false;
        m_ResetCallBack = null;
    }

    #endregion

    public void HideSkipBtn()
    {
        m_SkipNeedGold.enabled = m_SkipImage.enabled = m_SkipText.enabled = false;
        // A null callback turns Btn_Skip into a press that only plays the sound.
        m_SkipCallBack = null;
    }
  

    public void Btn_Help()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
        UIRoot.Instance.m_Guide.HideFinger();
        // Holds the finger timer in Update until a window clears the flag.
        GameDataManager.OtherOpen = true;
    }

    public void Btn_Skip()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);

        // Opens the confirm dialog only when ShowSkipBtn has supplied an action since the last
        // HideSkipBtn.
        if (m_SkipCallBack != null)
        {
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowSkipConfirm(m_SkipNum, m_SkipCallBack);
        }
    }

    public void Btn_Reset()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);

        if (m_ResetCallBack != null)
        {
            m_ResetCallBack();
        }
    }



    public void Btn_Store()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        
        UIRoot.Instance.m_Guide.HideFinger();
        GameDataManager.OtherOpen = true;
    }

    public void Btn_BackToStart()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);

        // Opens settings with the horizontal row shown; Window_Start opens the same window with
        // that row hidden.
        WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting).m_HorizontalGo.SetActive(true);
        UIRoot.Instance.m_Guide.HideFinger();
        GameDataManager.OtherOpen = true;
    }

    public void Btn_PanelClose()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        MissionManager.Instance.ClosePanel();
    }

    public void Btn_PopClose()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        MissionManager.Instance.ClosePop();
    }
}
