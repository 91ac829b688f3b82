/*
 * Shows a dialogue paragraph one line at a time. StartChat looks up the paragraph's line ids and,
 * one frame later, types out the first line. Each click on the content either finishes the typing
 * in progress or advances to the next line. After the last line, CloseChat optionally saves the
 * paragraph as done, resets portraits and text, closes the window and calls the finish callbacks
 * with the paragraph id. Each line's speaker decides which of two portrait slots is lit and which
 * is dimmed, and GameDataManager.OtherOpen stays true from StartChat until Close.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Window_Chat : WindowBase
{
    public Image m_MaskImage;
    /// <summary>
    /// Two portrait slots: index 1 holds speaker 3001 and index 0 every other speaker; names and
    /// name backdrops use the same indexes.
    /// </summary>
    public Image[] m_ChImages;
    public Text[] m_ChNameTexts;
    public Text m_ContentText;
    public RectTransform m_CursorTrans;
    public RectTransform[] m_ChNameBgTrans;

    private Sprite m_DefaultMaskSprite;

    private string m_ParagraphId;
    /// <summary>
    /// Ids of the paragraph's lines, read in order through m_NowIndex.
    /// </summary>
    private string[] m_TextsId;

    /// <summary>
    /// True while a line is still typing; a click then completes the tween instead of advancing.
    /// </summary>
    private bool m_IsTypeWord;
    /// <summary>
    /// Clicks are ignored until the first line has started.
    /// </summary>
    private bool m_IsBegin;
    private bool m_IsSave;

    /// <summary>
    /// Index of the next line to show; SetContentText shows that line and then increments it.
    /// </summary>
    private int m_NowIndex;


    //移动时的灰尘
    public Image Dust;

    /// <summary>
    /// Seconds per character, so a 40-character line types out in 2 s.
    /// </summary>
    private float m_PerWordSpeed = 0.05f;

    private Action<string> m_FinishedCallBack;
    /// <summary>
    /// Text put in front of the next line shown and then dropped, so only the first line of a chat
    /// gets it.
    /// </summary>
    private string m_FirstAddStr = null;
    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // Cursor bounce: an endless yoyo tween, kept alive and paused so it can be replayed in
        // each chat and paused in CloseChat.
        this.m_CursorTrans.DOAnchorPosY(-50, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).SetAutoKill(false).Pause();
        m_MaskImage.rectTransform.sizeDelta = UIRoot.Instance.m_FullScreenSize;
        // Kept so that every chat restores the mask's original sprite.
        m_DefaultMaskSprite = m_MaskImage.sprite;
    }

    /// <summary>
    /// When the paragraph has no lines, logs an error, calls the given callback at once with the
    /// id, closes the window and returns null. Otherwise, callbacks from an earlier chat are
    /// dropped and the given one installed; more can be chained on the returned window with
    /// SetFinishCallBack.
    /// </summary>
    public Window_Chat StartChat(string ParagraphId, Action<string> FinishedCallBack = null, bool IsSave = true)
    {
        UIRoot.Instance.m_Guide.HideFinger();
        GameDataManager.OtherOpen = true;
        this.m_FinishedCallBack = null;
        Debug.Log("=====对话ID=====:" + ParagraphId);
        m_TextsId = null;
        string[] strings;
        if (GameDataManager.m_ChatParagraphDic.TryGetValue(ParagraphId, out strings))
        {
            m_TextsId = strings;
        }

        if (m_TextsId == null || m_TextsId.Length <= 0)
        {
            Debug.LogError("=====没有对话ID=====:" + ParagraphId);
            m_FirstAddStr = null;
            if (FinishedCallBack != null)
                FinishedCallBack(ParagraphId);
            Close();
            return null;
        }
        SetFinishCallBack(FinishedCallBack);

        m_ParagraphId = ParagraphId;
        m_IsSave = IsSave;
        this.m_MaskImage.sprite = this.m_DefaultMaskSprite;
        this.m_MaskImage.color = new Color(0, 0, 0, 0.4f);
        this.m_NowIndex = 0;
        StartCoroutine(DelayStart());
        return this;
    }

    /// <summary>
    /// Same as StartChat with no callback and saving on, except that the first line is prefixed
    /// with addStr.
    /// </summary>
    public void StartChat(string addStr, string ParagraphId)
    {
        this.m_FirstAddStr = addStr;
        StartChat(ParagraphId);
    }

    /// <summary>
    /// Adds to the callback chain rather than replacing it; all handlers run once, from CloseChat.
    /// </summary>
    public Window_Chat SetFinishCallBack(Action<string> FinishedCallBack)
    {
        if (this.m_FinishedCallBack == null)
            this.m_FinishedCallBack = FinishedCallBack;
        else
            this.m_FinishedCallBack += FinishedCallBack;
        return this;
    }

    private void SetContentText()
    {
        int manNum = 0;
        // Speaker number for this line; a missing entry leaves 0, which means no name and no
        // portrait.
        GameDataManager.m_ChatManDic.TryGetValue(m_TextsId[m_NowIndex], out manNum);
        if (manNum > 0)
        {
            Debug.Log("=====对话子ID=====:" + manNum);
        }

        string name = string.Empty;
        if (manNum > 0)
            name = LanguageManager.Instance.GetText(manNum.ToString());
        string nowContent = LanguageManager.Instance.GetText(this.m_TextsId[this.m_NowIndex]);
        if (m_FirstAddStr != null) nowContent = m_FirstAddStr + nowContent;
        m_FirstAddStr = null;
        
        // Dust is shown only for speaker 3001, and only once the CarMove operation has been saved.
        if(GameDataManager.GetOpreationData("CarMove") && manNum == 3001)
            ShowDust();
        int main, other;
        if (manNum == 3001) { main = 1; other = 0; }
        else { main = 0; other = 1; }

        // Portrait and name are reloaded only when the speaker name changes, so consecutive lines
        // by the same speaker keep their sprite and backdrop width.
        if (this.m_ChNameTexts[main].text != name)
        {
            if (name.Length == 0 || manNum == 0)
            {
                this.m_ChNameTexts[main].text = string.Empty;
                this.m_ChImages[main].sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Mask_a");
                m_ChImages[main].SetNativeSize();
                m_ChNameBgTrans[main].sizeDelta = new Vector2(0, 0);
            }
            else
            {
                this.m_ChNameTexts[main].text = name;
                this.m_ChImages[main].sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, manNum.ToString());
                m_ChImages[main].SetNativeSize();
                // The name backdrop grows over 0.25 s to the text's preferred width plus 60; a
                // 120-wide name gives 180.
                m_ChNameBgTrans[main].DOSizeDelta(new Vector2(this.m_ChNameTexts[main].preferredWidth + 60, this.m_ChNameBgTrans[main].sizeDelta.y), 0.25f);
            }
        }
        float dark = 0.2f;
        Color OtherColor = new Color(dark, dark, dark, 1.0f);

        // The slot not speaking is tinted 20% grey if it has a portrait; the speaker's slot is
        // white, or fully transparent when it has no sprite.
        if (m_ChImages[other].sprite != null)
        {
            if (GameDataManager.GetOpreationData("CarMove") && manNum == 3001)
            {
                ShowDust();
                Dust.color = OtherColor;
            }
            m_ChImages[other].color = OtherColor;
            m_ChNameTexts[other].color = OtherColor;
            m_ChNameBgTrans[other].gameObject.GetComponent<Image>().color = OtherColor;
        }
        if (m_ChImages[main].sprite != null)
        {
            m_ChImages[main].color = Color.white;
            m_ChNameTexts[main].color = Color.white;
            m_ChNameBgTrans[main].gameObject.GetComponent<Image>().color = Color.white;
        }
        else
        {
            if (GameDataManager.GetOpreationData("CarMove") && manNum == 3001)
            {
                ShowDust();
                Dust.color = Color.clear;
            }
            m_ChImages[main].color = Color.clear;
            m_ChNameTexts[main].color = Color.clear;
            m_ChNameBgTrans[main].gameObject.GetComponent<Image>().color = Color.clear;
        }
        this.m_ContentText.text = string.Empty;
        // Typewriter tween; its completion, whether natural or forced by a click, clears
        // m_IsTypeWord.
        this.m_ContentText.DOText(nowContent, this.m_PerWordSpeed * nowContent.Length)
            .OnComplete(() => this.m_IsTypeWord = false);
        this.m_IsTypeWord = true;
        this.m_NowIndex++;
    }

    public override void Close()
    {
        base.Close();
        GameDataManager.OtherOpen = false;
    }

    /// <summary>
    /// Close runs before the callbacks, so OtherOpen is already false when they are called.
    /// </summary>
    private void CloseChat()
    {
        if (m_IsSave)
        {
            GameDataManager.SaveOperationData(m_ParagraphId);
        }
        m_FirstAddStr = null;
        this.m_IsBegin = false;
        this.m_CursorTrans.DOPause();
        this.m_ChImages[0].sprite = this.m_ChImages[1].sprite = null;
        this.m_ChImages[0].color = this.m_ChImages[1].color = Color.clear;
        this.m_ChNameTexts[0].text = this.m_ChNameTexts[1].text = this.m_ContentText.text = string.Empty;
        this.m_ChNameBgTrans[0].sizeDelta = this.m_ChNameBgTrans[1].sizeDelta = new Vector2(0, m_ChNameBgTrans[1].sizeDelta.y);
        for (int i = 0; i < this.m_ChNameBgTrans.Length; i++)
        {
            this.m_ChNameBgTrans[i].DOKill(false);
        }

        HideDust();

        this.Close();
        if (this.m_FinishedCallBack != null)
            this.m_FinishedCallBack(this.m_ParagraphId);
    }

    /// <summary>
    /// Click handler for the dialogue box: finishes the current typing, shows the next line, or
    /// ends the chat after the last one.
    /// </summary>
    public void Btn_ContentClick()
    {
        SoundManager.Instance.PlayButtonEffect();
        if (!this.m_IsBegin) return;
        if (this.m_IsTypeWord)
        {
            this.m_ContentText.DOComplete();
        }
        else
        {
            if (m_NowIndex >= this.m_TextsId.Length)
            {
                CloseChat();
            }
            else
            {
                SetContentText();
            }
        }
    }

    /// <summary>
    /// Waits one frame after starting the cursor tween before showing the first line and accepting
    /// clicks.
    /// </summary>
    private IEnumerator DelayStart()
    {
        this.m_CursorTrans.DOPlayForward();
        yield return 1;
        SetContentText();
        this.m_IsBegin = true;
    }

    public void ShowDust()
    {
        Dust.Visiable();
    }

    public void HideDust()
    {
        Dust.InVisiable();
    }
    /// <summary>
    /// Returns the chat window as opened by WindowManager.
    /// </summary>
    public static Window_Chat GetWindow()
    {
        return WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat);
    }
}
