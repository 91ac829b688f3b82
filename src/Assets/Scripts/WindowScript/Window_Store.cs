/*
 * A store window showing the gold total and two free-gold routes: a rewarded video ad and a
 * one-time appraise reward. Open sets the texts and button visibility and shows a bottom banner
 * ad; Close hides the banner and clears GameDataManager.OtherOpen. Both routes hand off to
 * Window_CW confirm dialogs. Those dialogs grant the gold, update m_GoldCount and m_AppraiseGo
 * here, and count ads in GameDataManager.AdCount, which Btn_FreeGold limits per day.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Store : WindowBase
{
    public Text m_TitleText;
    public Text m_GoldCount;
    public Text m_BtnAppraiseText;
    public Text m_BtnFreeGoldText;
    public RectTransform m_MaskTrans;

    public GameObject m_AppraiseGo;
    public RectTransform m_AppraiseGoTrans;

    public GameObject m_FreeGold;
    private int m_NowLanguage;
    private float m_TimeLeft;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
    }
    public override void Close()
    {
        base.Close();
        AdManager.Instance.HidenBottomBanner();
        GameDataManager.OtherOpen = false;

    }
    public override void Open()
    {
        base.Open();
        UniversalType();
        m_TitleText.SetText(TextID.StoreTitle);
        AdManager.Instance.ShowBottmBanner();
        // These checks run after UniversalType and override it. The BtnApriseOpen setting forces
        // the appraise button on and free gold off, and a finished appraisal hides the appraise
        // button.
        if (GameDataManager.GetSetttingData("BtnApriseOpen", false))
        {
            m_AppraiseGo.SetActive(true);
            m_FreeGold.SetActive(false);
        }
        if (GameDataManager.IsAppraise)
        {
            m_AppraiseGo.SetActive(false);
        }
    }

    private void UniversalType()
    {
        m_BtnAppraiseText.SetText(TextID.BtnAppraise);
        m_BtnFreeGoldText.SetText(TextID.BtnFreeGold);
        RefreshTotalGold();
        // Passing Mission1 shows the appraise button until it is used and hides free gold; before
        // that only free gold is offered.
        bool isCanAppraise = GameManager.Instance.IsMissionPass(MissionName.Mission1);
        if (isCanAppraise && !GameDataManager.IsAppraise)
        {
            m_AppraiseGo.SetActive(true);
        }
        else
        {
            m_AppraiseGo.SetActive(false);
        }

        if (isCanAppraise)
        {
            m_FreeGold.SetActive(false);
        }
        else
        {
            m_FreeGold.SetActive(true);
        }
    }

    public void RefreshTotalGold()
    {
        m_GoldCount.text = GameDataManager.Gold.ToString();
    }

    public void Btn_FreeGold()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);

        // The current time is ServerTime plus seconds since startup. If more than 86400 seconds
        // (one day) have passed since the stored ADTime, the count resets and the window restarts
        // from now. With no ADTime stored, the default 0 makes the first press reset. Example:
        // ADTime 1000 and now 50000 give 49000, so the day has not ended and AdCount is checked.
        if ((int)(GameDataManager.ServerTime + Time.realtimeSinceStartup - long.Parse(GameDataManager.GetSetttingData("ADTime", "0"))) > 60 * 60 * 24)
        {
            GameDataManager.AdCount = 0;
            GameDataManager.SaveSetting("ADTime", ((long)(GameDataManager.ServerTime + Time.realtimeSinceStartup)).ToString());
        }
        else if (GameDataManager.AdCount > 9)
        {
            // Within the day, an AdCount of 10 or more shows the limit message instead of an ad.
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAdEnough();
            return;
        }
        // Offers one gold per completed ad.
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowADConfirm(1);
    }

    public void Btn_Appraise()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Offers two gold for the appraisal.
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAppraiseConfirm(2);

    }
}
