/*
 * Shows one reusable message dialog in two layouts: a single OK button or a Yes/Cancel pair. Each
 * Show method fills the title and content texts, picks a layout through OpenCWOk or OpenCWYesNo,
 * and then stores the actions the buttons will run. The layout helpers clear both stored actions,
 * so callers must assign callbacks after calling them. The button handlers close the window first
 * and then run the stored action, if there is one. Several confirmations change
 * GameDataManager.Gold and write the new total into the Tips or Store window's gold text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Window_CW : WindowBase
{
    public Text m_CWTitleText;
    public Text m_CWContent;
    public Text m_CWOKText;
    public Text m_CWYesText;
    public Text m_CWNoText;
    public GameObject m_CWYNGo;
    public GameObject m_CWOkGo;
    public RectTransform m_MaskTrans;

    /// <summary>
    /// Run by Btn_CWYes and Btn_CWCancel; null means the button only closes the dialog. Both are
    /// reset by OpenCWOk and OpenCWYesNo.
    /// </summary>
    private Action m_YesCallback;
    private Action m_CancelCallback;


    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // Stretches the backing mask to the full screen size that UIRoot reports.
        m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
    }

    #region Btn

    public void Btn_CWYes()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);

        // Close runs before the callback, so anything the callback opens, such as ShowSkipConfirm
        // opening Window_CW again, comes after the close.
        Close();
        if (m_YesCallback != null)
        {
            m_YesCallback();
        }
    }

    public void Btn_CWCancel()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Close();
        if (m_CancelCallback != null)
        {
            m_CancelCallback();
        }
    }

    #endregion

    #region PopOpen

    private void OpenCWOk()
    {
        m_CWOKText.SetText(TextID.BtnYes);
        m_CWOkGo.SetActive(true);
        m_CWYNGo.SetActive(false);
        // Clearing here stops a dialog from keeping a callback left over from an earlier Show
        // call; every Show method sets its callbacks after this.
        m_YesCallback = m_CancelCallback = null;
    }

    private void OpenCWYesNo()
    {
        m_CWYesText.SetText(TextID.BtnYes);
        m_CWNoText.SetText(TextID.BtnCancel);
        m_CWOkGo.SetActive(false);
        m_CWYNGo.SetActive(true);
        m_YesCallback = m_CancelCallback = null;
    }

    #endregion

    #region ShowContent

    public void ShowConnectionFailed()
    {
        m_CWTitleText.SetText(TextID.ConnectionFailedTitle);
        m_CWContent.SetText(TextID.ConnectionFailedContent);
        UIRoot.Instance.CloseLoading();
        OpenCWOk();
    }

    public void ShowCongratulation(Action SelectFinishCallBack)
    {
        m_CWTitleText.SetText(TextID.CongratulationTitle);
        m_CWContent.SetText(TextID.CongratulationContent);
        OpenCWYesNo();
        // Assigned after OpenCWYesNo, which would otherwise clear it.
        m_YesCallback = () =>
        {
            Application.OpenURL(AppConst.LikeUrl);
        };
        m_CancelCallback = () =>
        {
            GameManager.Instance.BackToStart();
        };
        // Delegate combination: Cancel becomes BackToStart then SelectFinishCallBack. Yes then
        // appends that whole list, so Yes opens the like page, returns to start and runs
        // SelectFinishCallBack, in that order.
        m_CancelCallback += SelectFinishCallBack;
        m_YesCallback += m_CancelCallback;
    }

    public void ShowUseGoldConfirm(int ConsumeNum, Action YesCallback)
    {
        // A cost equal to the current gold is allowed. For example, Gold 5 with ConsumeNum 8
        // switches this dialog to the not-enough message instead.
        if (ConsumeNum > GameDataManager.Gold)
        {
            ShowGoldNotEnough();
            return;
        }
        m_CWTitleText.text = string.Empty;
        // The localized text's [consume] placeholder is replaced with the cost.
        m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.ConfirmUseUnlockGold).ToString()).Replace("[consume]", ConsumeNum.ToString());
        OpenCWYesNo();
        // The caller's action runs first. Then the gold is deducted, and the Tips window's gold
        // label is updated if that window exists.
        m_YesCallback = YesCallback;
        m_YesCallback += () =>
        {
            GameDataManager.Gold -= ConsumeNum;
            Window_Tips window = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
            if (window != null)
            {
                window.m_GoldCountText.text = GameDataManager.Gold.ToString();
            }
        };
    }

    public void ShowGoldNotEnough()
    {
        m_CWTitleText.text = string.Empty;
        m_CWContent.SetText(TextID.GoldNotEnough);
        OpenCWOk();
        // OK closes the Tips window if it is present and opens the store.
        m_YesCallback = () =>
        {
            Window_Tips window = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
            if (window != null)
            {
                window.Close();
            }
            WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        };
        // Must follow OpenCWOk, which sets the OK label to BtnYes; this relabels it for the route
        // to the store.
        m_CWOKText.SetText(TextID.BtnGetGold);
    }

    public void ShowRewardGold(int Num)
    {
        // Credits the gold at once, before the player presses OK, and writes the total into the
        // Store window returned by GetWindow.
        GameDataManager.Gold += Num;
        WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store).m_GoldCount.text = GameDataManager.Gold.ToString();
        m_CWTitleText.SetText(TextID.CongratulationTitle);

        m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.GvOk).ToString()).Replace("[num]", Num.ToString());
        OpenCWOk();
    }

    public void ShowADConfirm(int Num)
    {
        m_CWTitleText.SetText(TextID.TrapedTitle);
        m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.GvTrap).ToString()).Replace("[num]", Num.ToString());
        OpenCWYesNo();
        // Gold and AdCount change only when ShowVideoAd invokes the passed action. Each completed
        // ad increments AdCount, which Window_Store.Btn_FreeGold caps.
        m_YesCallback = () =>
        {
            AdManager.Instance.ShowVideoAd(() =>
            {
                GameDataManager.Gold += Num;
                GameDataManager.AdCount += 1;
                WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store).m_GoldCount.text = GameDataManager.Gold.ToString();
                UIRoot.Instance.ShowFloatingText(LanguageManager.Instance.GetText(((int)TextID.GvOk).ToString()).Replace("[num]", Num.ToString()));
            });
        };
    }

    public void ShowAppraiseConfirm(int Num)
    {
        m_CWTitleText.text = string.Empty;
        m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.Appraise).ToString()).Replace("[num]", Num.ToString());
        OpenCWYesNo();
        // Gold and IsAppraise are updated as soon as Yes is pressed. The Store window's label,
        // hiding the appraise button and the floating text follow after a 1 second delay via
        // CoroutineManager.
        m_YesCallback = () =>
        {
            Application.OpenURL(AppConst.LikeUrl);
            GameDataManager.Gold += Num;
            GameDataManager.IsAppraise = true;
            CoroutineManager.Instance.DelayStart(1f, () =>
            {
                Window_Store window = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
                window.m_GoldCount.text = GameDataManager.Gold.ToString();
                window.m_AppraiseGo.SetActive(false);
                UIRoot.Instance.ShowFloatingText(LanguageManager.Instance.GetText(((int)TextID.GvOk).ToString()).Replace("[num]", Num.ToString()));
            });
        };
    }

    public void ShowAdEnough()
    {
        m_CWTitleText.text = string.Empty;
        m_CWContent.SetText(TextID.AdEnough);
        OpenCWOk();
    }

    public void ShowAdNotReady()
    {
        m_CWTitleText.text = string.Empty;
        m_CWContent.SetText(TextID.AdNotReady);
        OpenCWOk();
    }

    public void ShowDeleteSave(Window_Start Window)
    {
        m_CWContent.SetText(TextID.DeleteSaveContent);
        m_CWTitleText.text = string.Empty;
        OpenCWYesNo();
        m_YesCallback = () =>
        {
            // Hands the actual wipe to the Start window that asked for confirmation.
            Window.DeleteSave();
        };
    }

    public void ShowSkipConfirm(int ConsumeNum, Action YesCallback)
    {
        m_CWTitleText.text = string.Empty;
        m_CWContent.text = LanguageManager.Instance.GetText(((int)TextID.ConfirmUseSkipGold).ToString()).Replace("[consume]", ConsumeNum.ToString());
        OpenCWYesNo();
        // Set after OpenCWYesNo so that BtnSkip replaces the default Yes label.
        m_CWYesText.SetText(TextID.BtnSkip);
        m_YesCallback = () =>
        {
            // Gold is checked when Yes is pressed, not when the dialog opens. With too little
            // gold, Window_CW is opened with the not-enough message and nothing is charged;
            // otherwise the skip action runs and the cost is deducted afterwards.
            if (GameDataManager.Gold < ConsumeNum)
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough();
                return;
            }
            YesCallback();
             GameDataManager.Gold -= ConsumeNum;
        };
    }

    public void ShowResetConfirm(Action YesCallback)
    {
        // Runs the action at once, without showing a dialog or changing the layout.
        YesCallback();
    }

    #endregion
}
