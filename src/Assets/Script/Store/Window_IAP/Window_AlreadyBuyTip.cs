/*
 * Window that lets the player view and buy hint images for the current scene. Open calls ShowTyep,
 * which shows the tip panel when some tip with an ID between 1000 and 2000 is already unlocked,
 * and the first-buy panel otherwise. IDs of unlocked tips are kept as strings in imageStrList and
 * paged through with nowIndex. Paging past the last one buys the tip returned by CheckBuy: it
 * deducts gold, marks the tip unlocked and saves the tip data. info holds GameDataManager.tipData;
 * Close clears it along with the paging state, and EnterTip and EnterFisrtTip reload it before the
 * lookups that read it.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 已经购买的提示界面
/// </summary>
public class Window_AlreadyBuyTip : WindowBase
{
    public Image m_TipImage;
    public RectTransform m_TipImageConent;
    public Image m_BtnPreImage;
    public Image m_BtnNextImage;
    public Text m_PicName;
    public Image m_MaskImage;
    public Text m_NextTipGold;
    private GameObject tipPanel;
    //下一提示的购买按钮
    public Image m_buyNextImage;
    //没有购买过提示的面板
    private GameObject firstBuyPanel;
    //本关第一次购买提示要消费的枫币
    public Text firstCcontentText;
    public Text m_firstBuyBtnText;
    //设置提示图标比例
    private AspectRatioFitter m_AspectRatioFitter;

    /// <summary>
    /// IDs of the unlocked tips shown in the tip panel, in TipConsume order; nowIndex points into
    /// this list.
    /// </summary>
    private List<string> imageStrList = new List<string>();
    //当前阶段的提示信息
    private TipData info;
    //当前解锁提示图片的索引
    private int nowIndex = 0;
    //任务重启消费提示
    private List<TipsInfo> nowTipsInfo;
    //当前图片数量
    private int infoCount = 0;
    //最后一张图片的
    private Vector2 initPos;
    private void Awake()
    {
        initPos = ((RectTransform)transform).anchoredPosition;
        initPos.y = initPos.y + 50.0f;
        tipPanel = transform.Find("TipsPanel").gameObject;
        firstBuyPanel = transform.Find("FirstBuyPanel").gameObject;
        // Both panels stay hidden until Open picks one through ShowTyep.
        tipPanel.SetActive(false);
        firstBuyPanel.SetActive(false);
        m_AspectRatioFitter = m_TipImage.gameObject.GetComponent<AspectRatioFitter>();
    }
    public override void Init(WindowName Name)
    {
        base.Init(Name);
        info = GameDataManager.tipData;
    }
    public override void Close()
    {
        base.Close();
        // Resets the paging state so the next Open rebuilds the list from the saved tip data.
        nowIndex = 0;
        infoCount = 0;
        nowTipsInfo = null;
        imageStrList.Clear();
        info = null;
        GameDataManager.OtherOpen = false;
        AdManager.Instance.HidenBottomBanner();
    }

    /// <summary>
    /// 检查当前场景是否存在未购买提示
    /// </summary>
    private void ShowTyep()
    {
        //当前场景ID
        int currentSenceId = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
        // The scene ID used is fixed at 1000, replacing the mission-derived value, so only tips
        // with IDs strictly between 1000 and 2000 are considered.
        currentSenceId = 1000;
        bool wishShowFree = false;//是否弹出免费提示界面
        List<TipsInfo> list = GameDataManager.tipData.TipConsume;
        for (int i = 0; i < list.Count; i++)
        {
            float value = ((float)list[i].ID - currentSenceId);
            // One unlocked tip in range is enough to open the tip panel. With none unlocked yet,
            // the first-buy panel offers the first purchase instead.
            if (value > 0 && value < 1000 && list[i].unlock)
            {
                wishShowFree = true;
                break;
            }
        }

        if (wishShowFree)
        {
            tipPanel.SetActive(true);
            firstBuyPanel.SetActive(false);
            EnterTip();
        }
        else
        {
            tipPanel.SetActive(false);
            firstBuyPanel.SetActive(true);
            EnterFisrtTip();
        }

    }

    private void EnterTip()
    {
        info = GameDataManager.tipData;
        infoCount = 0;
        imageStrList.Clear();
        List<TipsInfo> list = info.TipConsume;

        nowTipsInfo = list;

        //当前场景ID
        int currentSenceId = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
        currentSenceId = 1000;
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                float value = ((float)list[i].ID - currentSenceId);
                // imageStrList gets only the unlocked tips in range, while infoCount counts every
                // tip in range, locked or not.
                if (list[i].unlock && value > 0 && value < 1000)
                {
                    imageStrList.Add(list[i].ID.ToString());
                }
                if (value > 0 && value < 1000)
                {
                    infoCount++;
                }
            }
        }
        if (imageStrList.Count > 0)
        {
            // A single unlocked tip is shown directly. The next and buy buttons appear only if
            // CheckBuy finds another tip to buy, and then its gold cost is shown.
            if (imageStrList.Count == 1)
            {
                m_BtnPreImage.gameObject.SetActive(false);
                m_BtnNextImage.gameObject.SetActive(true);
                m_buyNextImage.gameObject.SetActive(true);
                ShowLastImage();

                TipsInfo tipsInfo = CheckBuy();
                if (tipsInfo != null)
                {
                    m_NextTipGold.text = tipsInfo.useGold.ToString();
                }
                else
                {
                    m_BtnNextImage.gameObject.SetActive(false);
                    m_buyNextImage.gameObject.SetActive(false);
                }
            }
            else
            {
                m_BtnPreImage.gameObject.SetActive(false);
                m_BtnNextImage.gameObject.SetActive(true);
                m_buyNextImage.gameObject.SetActive(false);

                int showIndex = -1;
                // With several unlocked tips, the first one whose comma-separated conditions are
                // not all met per GetOpreationData is shown; a condition "a,b" with only a done
                // counts as unmet. If every unlocked tip's conditions are met, showIndex stays -1
                // and the last image is shown.
                for (int i = 0; i < imageStrList.Count; i++)
                {
                    int id = -1;
                    int.TryParse(imageStrList[i], out id);
                    TipsInfo tipsInfo = info.GetTipInfoByID(id);
                    string s = tipsInfo.condition;
                    string[] ss = s.Split(',');
                    bool isOk = true;
                    for (int j = 0; j < ss.Length; j++)
                    {
                        if (!GameDataManager.GetOpreationData(ss[j]))
                        {
                            isOk = false;
                        }
                    }
                    if (!isOk)
                    {
                        if (id > 0)
                        {
                            ShowImageById(id);
                            showIndex = i;
                            break;
                        }
                    }
                }
                if (showIndex > -1)
                {
                    // When the chosen tip is the last in the list, the buttons are set as for the
                    // last page: next and buy only if something is left to buy, and previous only
                    // if earlier pages exist.
                    if (showIndex + 1 == imageStrList.Count)
                    {
                        m_BtnNextImage.gameObject.SetActive(false);
                        m_buyNextImage.gameObject.SetActive(false);
                        TipsInfo tipsInfo = CheckBuy();
                        if (tipsInfo != null)
                        {
                            m_NextTipGold.text = tipsInfo.useGold.ToString();
                            m_BtnNextImage.gameObject.SetActive(true);
                            m_buyNextImage.gameObject.SetActive(true);
                        }
                        else
                        {
                            m_BtnNextImage.gameObject.SetActive(false);
                            m_buyNextImage.gameObject.SetActive(false);
                        }

                        if (imageStrList.Count == 1)
                        {
                            m_BtnPreImage.gameObject.SetActive(false);
                        }
                        else
                        {
                            m_BtnPreImage.gameObject.SetActive(true);
                        }
                        ShowLastImage();
                    }
                    else
                    {
                        if (showIndex == 0)
                        {
                            m_BtnPreImage.gameObject.SetActive(false);
                            if (showIndex + 1 == imageStrList.Count)
                            {
                                TipsInfo tipsInfo = CheckBuy();
                                if (tipsInfo != null)
                                {
                                    m_NextTipGold.text = tipsInfo.useGold.ToString();
                                    m_BtnNextImage.gameObject.SetActive(true);
                                    m_buyNextImage.gameObject.SetActive(true);
                                }
                                else
                                {
                                    m_BtnNextImage.gameObject.SetActive(false);
                                    m_buyNextImage.gameObject.SetActive(false);
                                }
                            }
                        }
                        else
                        {
                            m_BtnPreImage.gameObject.SetActive(true);
                        }
                        m_BtnNextImage.gameObject.SetActive(true);
                    }
                }
                else
                {
                    ShowLastImage();
                    m_BtnPreImage.gameObject.SetActive(true);
                    TipsInfo tipsInfo = CheckBuy();
                    if (tipsInfo != null)
                    {
                        m_NextTipGold.text = tipsInfo.useGold.ToString();
                        m_BtnNextImage.gameObject.SetActive(true);
                        m_buyNextImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_BtnNextImage.gameObject.SetActive(false);
                        m_buyNextImage.gameObject.SetActive(false);
                    }
                }
            }

            RefreshToalGold();
        }
        else
        {
            //没有提示需要购买
            Close();
        }
    }

    private bool isShowLast(int index)
    {
        if (index + 1 == imageStrList.Count)
        {
            return true;
        }
        return false;
    }

    public override void Open()
    {
        base.Open();
        ShowTyep();

        // The bottom banner is shown only once the HasGuide setting is true; Close hides it again.
        if (GameDataManager.GetSetttingData("HasGuide", false))
        {
            AdManager.Instance.ShowBottmBanner();
        }
    }

    /// <summary>
    /// 显示最后一张已经解锁的提示图
    /// </summary>
    public void ShowLastImage()
    {
        // Jumps to the last unlocked image and sets the mask's alpha to 100/255, about 0.39.
        nowIndex = imageStrList.Count - 1;
        ShowImage(nowIndex);
        Color color = m_MaskImage.color;
        color.a = 100.0f / 255.0f;
        m_MaskImage.color = color;
    }
    /// <summary>
    /// 当前需要解锁提示图片的ID
    /// </summary>
    /// <param name="ID"></param>
    public void NowUnlockImage(int ID)
    {
        // Called after a purchase in OnBtnNextTouch, where nowIndex has already moved one past the
        // end, so Insert appends: with two images, nowIndex is 2 and the new ID lands at index 2
        // and is shown.
        imageStrList.Insert(nowIndex, ID.ToString());
        ShowImage(nowIndex);
        if (imageStrList.Count > 0)
        {
            m_BtnPreImage.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 显示指定索引的提示图
    /// </summary>
    private void ShowImage(int index)
    {
        // Out-of-range indices, including -1 and Count, leave the current image unchanged.
        if (imageStrList.Count > 0 && index > -1 && index < imageStrList.Count)
        {
            string id = imageStrList[index];
            TipsInfo info = this.info.GetTipInfoByID(int.Parse(id));
            Sprite sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, info.picName);
            m_TipImage.sprite = sprite;
            // The aspect fitter takes the sprite's width over its height, so 800x400 gives 2. The
            // content is moved back to its origin for each new image.
            m_AspectRatioFitter.aspectRatio = sprite.textureRect.width / sprite.textureRect.height;
            m_TipImageConent.anchoredPosition = Vector2.zero;
            m_PicName.text = id;
        }
        else
        {
        }
    }

    /// <summary>
    /// 设置提示ID
    /// </summary>
    /// <param name="id"></param>
    private void ShowImageById(int id)
    {
        for (int i = 0; i < imageStrList.Count; i++)
        {
            // IDs are compared as strings, matching how they were stored, and the first match
            // becomes the current page.
            if (imageStrList[i].Equals(id.ToString()))
            {
                ShowImage(i);
                nowIndex = i;
                break;
            }
        }
    }
    /// <summary>
    /// 上一个
    /// </summary>
    public void OnBtnPreTouch()
    {
        nowIndex = nowIndex - 1;
        // The buy button hides because the viewer is no longer on the last page; on reaching the
        // first page, the previous button hides too.
        if (nowIndex >= 0)
        {
            m_BtnNextImage.gameObject.SetActive(true);
            m_buyNextImage.gameObject.SetActive(false);
            ShowImage(nowIndex);
            if (nowIndex == 0)
            {
                m_BtnPreImage.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 下一个
    /// </summary>
    public void OnBtnNextTouch()
    {
        this.nowIndex = this.nowIndex + 1;
        if (imageStrList.Count > 1)
        {
            m_BtnPreImage.gameObject.SetActive(true);
        }

        bool isNext = false;
        // Inside the list the next image is shown. One step past the end means the player asked to
        // buy the next tip.
        if (this.nowIndex < imageStrList.Count)
        {
            ShowImage(this.nowIndex);
            isNext = true;
        }

        if (isNext)//还有提示图片可以解锁
        {
            // Landing on the last page shows the buy prompt and its cost only if CheckBuy returns
            // a tip.
            if (nowIndex + 1 >= imageStrList.Count)
            {
                TipsInfo tipsInfo = CheckBuy();
                if (tipsInfo != null)
                {
                    m_NextTipGold.text = tipsInfo.useGold.ToString();
                    m_BtnNextImage.gameObject.SetActive(true);
                    m_buyNextImage.gameObject.SetActive(true);
                }
                else
                {
                    m_BtnNextImage.gameObject.SetActive(false);
                    m_buyNextImage.gameObject.SetActive(false);
                }
            }
            else
            {
                Debug.Log("===========OnBtnNextTouch===========1");
            }
        }
        else//没有了 直接判断是否 解锁 下一个
        {
            TipsInfo tipsInfo = CheckBuy();
            if (tipsInfo != null)
            {
                // Without enough gold, the gold window opens and this window closes. Otherwise the
                // cost is deducted and the tip is marked unlocked and saved before its image is
                // appended. CheckBuy then runs again to offer the following tip.
                if (GameDataManager.Gold < tipsInfo.useGold)
                {
                    Window_CW _Window_CW = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                    _Window_CW.ShowGoldNotEnough();
                    Close();
                }
                else
                {
                    int price = tipsInfo.useGold;
                    int ownGold = GameDataManager.Gold;
                    GameDataManager.Gold = ownGold - price;
                    tipsInfo.unlock = true;
                    SaveTipData();
                    NowUnlockImage(tipsInfo.ID);

                    RefreshToalGold();
                    Window_Bag _Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                    if (_Bag != null)
                    {
                    }
                    tipsInfo = CheckBuy();
                    if (tipsInfo != null)
                    {
                        m_NextTipGold.text = tipsInfo.useGold.ToString();
                        m_BtnNextImage.gameObject.SetActive(true);
                        m_buyNextImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_BtnNextImage.gameObject.SetActive(false);
                        m_buyNextImage.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 检查是不是购买
    /// </summary>
    /// <returns>null 已经全部解锁</returns>
    private TipsInfo CheckBuy()
    {
        TipsInfo tipsInfo = null;
        //当前场景ID
        int currentSenceId = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;

        currentSenceId = 1000;
        List<TipsInfo> list = GameDataManager.tipData.TipConsume;
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // flag stays true for tips outside the ID range, so only in-range tips can be
                // returned: the first one still locked whose conditions are not all met. A locked
                // tip 1005 with condition "a,b" where b is not done is returned; null means
                // nothing is left to buy. The condition lookup goes through this.info, which has
                // to be loaded first.
                bool flag = true;
                float value = ((float)list[i].ID - currentSenceId);
                if (value > 0 && value < 1000)
                {
                    TipsInfo info = this.info.GetTipInfoByID(list[i].ID);
                    string s = info.condition;
                    string[] ss = s.Split(',');
                    bool isOk = true;
                    for (int j = 0; j < ss.Length; j++)
                    {
                        if (!GameDataManager.GetOpreationData(ss[j]))
                        {
                            isOk = false;
                        }
                    }
                    if (!isOk)
                        flag = false;

                }
                if (!list[i].unlock && !flag)
                {
                    tipsInfo = list[i];
                    break;
                }
            }

        }
        if (tipsInfo != null)
        {
            return tipsInfo;
        }
        return null;
    }

    /// <summary>
    /// 保存提示信息
    /// </summary>
    private void SaveTipData()
    {
        // Nothing is saved when info is null, as it is after Close.
        if (this.info != null)
        {
            GameDataManager.SaveTipData(this.info);
        }
    }
    /// <summary>
    /// 刷新枫币数量
    /// </summary>
    private void RefreshToalGold()
    {
        m_TotalGoldText.text = GameDataManager.Gold.ToString();
    }

    public void Btn_GoStore()
    {
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        Close();
    }

    #region 第一次提示提示购买
    /// <summary>
    /// 总枫币
    /// </summary>
    public Text m_TotalGoldText;
    /// <summary>
    /// 购买第一次的关闭按钮
    /// </summary>
    public void Btn_FirstPanelClose()
    {
        Close();
        GameDataManager.OtherOpen = false;
    }
    /// <summary>
    /// 购买第一次提示
    /// </summary>
    public void Btn_FirstPanelBuyTip()
    {
        // This only checks for at least 1 gold; OnBtnBuyPuzzles compares against the tip's actual
        // price.
        if (GameDataManager.Gold < 1)
        {
            Window_CW _Window_CW = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
            _Window_CW.ShowGoldNotEnough();
            Close();
        }
        else
        {
            OnBtnBuyPuzzles();
        }
    }
    private TipsInfo EnterFisrtTip()
    {
        TipsInfo tipsInfo = null;
        //当前场景ID
        int currentSenceId = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
        currentSenceId = 1000;
        // Reloads info, because Close sets it to null.
        info = GameDataManager.tipData;
        if (info != null)
        {
            List<TipsInfo> list = info.TipConsume;
            for (int i = 0; i < list.Count; i++)
            {
                bool flag = true;
                float value = ((float)list[i].ID - currentSenceId);
                // Makes the same choice as CheckBuy: the first in-range tip that is still locked
                // and whose conditions are not all met.
                if (value > 0 && value < 1000)
                {
                    TipsInfo info = this.info.GetTipInfoByID(list[i].ID);
                    string s = info.condition;
                    string[] ss = s.Split(',');
                    bool isOk = true;
                    for (int j = 0; j < ss.Length; j++)
                    {
                        if (!GameDataManager.GetOpreationData(ss[j]))
                        {
                            isOk = false;
                        }
                    }
                    if (!isOk)
                    {
                        flag = false;

                        if (!list[i].unlock && !flag)
                        {
                            tipsInfo = list[i];
                            break;
                        }

                    }
                }
            }
        }

        if (tipsInfo != null)
        {
            string s = LanguageManager.Instance.GetText(((int)TextID.AGTitle).ToString());
            // The localized prompt gets its [consume] placeholder replaced by the tip's gold cost,
            // and the buy button shows the same number.
            s = s.Replace("[consume]", tipsInfo.useGold.ToString());
            firstCcontentText.text = s;
            m_firstBuyBtnText.text = tipsInfo.useGold.ToString();
        }
        else
        {
        }
        m_TotalGoldText.text = GameDataManager.Gold.ToString();

        return tipsInfo;
    }

    public void OnBtnBuyPuzzles()
    {

        SoundManager.Instance.PlayButtonEffect();
        // Re-runs the lookup so the price comes from the current tip data. A null result means
        // there is nothing to buy, and the click is ignored.
        TipsInfo _info = EnterFisrtTip();
        if (_info == null)
        {
            return;
        }
        int price = _info.useGold;
        if (GameDataManager.Gold >= price)
        {
            int num = GameDataManager.Gold - price;
            GameDataManager.Gold = num;
            _info.unlock = true;
            SaveTipData();
            // After the unlock, ShowTyep re-evaluates: an unlocked in-range tip now exists, so the
            // window switches to the tip panel and shows it.
            ShowTyep();
            Window_Bag _Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            if (_Bag != null)
            {
            }
        }
        else
        {
            Window_CW _Window_CW = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
            _Window_CW.ShowGoldNotEnough();
            Close();
        }

    }
    #endregion

}
