/*
 * Exercises the store, ads, in-app purchases, the pause window and the rating prompt through their
 * button handlers. Play launches the game and records every log message in Log, so URL openings
 * and interstitial ads are checked by their log text. Item builds the child objects a StoreItem
 * reads, then activates it so that the component starts with its product id set. As GoldPacks
 * shows, a store click fails unless StandInStore.ApproveNextPurchase is called first.
 * EngineHost.Frame advances game time and EngineHost.ApplicationPause drives the pause state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : GameTest
{
    /// <summary>
    /// Every log message received after Play, searched for "OpenURL: " and "Ad: interstitial"
    /// lines.
    /// </summary>
    readonly List<string> Log = new List<string>();

    void Play(bool firstGame = true)
    {
        Launch(firstGame);
        // A handler is added on each Play, so a test that relaunches keeps collecting into the
        // same list.
        Application.logMessageReceived += (condition, stack, type) => Log.Add(condition);
    }

    static Window_Store OpenStore()
    {
        Window<Window_Common>(WindowName.Window_Common).Btn_Store();
        Run(0.1f);
        return Window<Window_Store>(WindowName.Window_Store);
    }

    static Window_CW CW()
    {
        return Window<Window_CW>(WindowName.Window_CW);
    }

    /// <summary>
    /// Creates a child GameObject with the given components. SetParent with false keeps the local
    /// values as created instead of preserving the world position.
    /// </summary>
    static Transform Child(string name, Transform parent, params System.Type[] types)
    {
        GameObject go = new GameObject(name, types);
        go.transform.SetParent(parent, false);
        return go.transform;
    }

    /// <summary>
    /// Builds the hierarchy a StoreItem reads: TitleText, BtnBuy/MoneyText and, for timed offers,
    /// TimeText. The object stays inactive until productId is set, because Unity defers Awake and
    /// OnEnable of a component on an inactive object until activation. Run(0.1f) then lets its
    /// first frames run.
    /// </summary>
    static StoreItem Item(Window_Store store, string productId, bool timer = false)
    {
        Transform item = Child(productId, store.transform, typeof(Image), typeof(Button));
        item.gameObject.SetActive(false);
        Child("TitleText", item, typeof(Text));
        Child("MoneyText", Child("BtnBuy", item), typeof(Text));
        if (timer)
        {
            Child("TimeText", item, typeof(Text));
        }
        StoreItem storeItem = item.gameObject.AddComponent<StoreItem>();
        storeItem.productId = productId;
        item.gameObject.SetActive(true);
        Run(0.1f);
        return storeItem;
    }

    /// <summary>
    /// Reads a Text below the component by a slash-separated path; Find returns null for a missing
    /// child, and the call then throws.
    /// </summary>
    static string Text(Component c, string path)
    {
        return c.transform.Find(path).GetComponent<Text>().text;
    }

    [Fact]
    public void StoreOpen()
    {
        Play();
        Window_Store store = OpenStore();
        Assert.Equal("商店", store.m_TitleText.text);
        Assert.Equal("好评", store.m_BtnAppraiseText.text);
        Assert.Equal("免费金币", store.m_BtnFreeGoldText.text);
        Assert.Equal("0", store.m_GoldCount.text);
        // The open store shows the bottom banner and sets OtherOpen, and Close clears both.
        // m_AppraiseGo is hidden on this first run, while RateForGold shows it once Mission1 is
        // passed.
        Assert.True(AdManager.Instance.m_BottomBannerShown);
        Assert.False(store.m_AppraiseGo.activeSelf);
        Assert.True(store.m_FreeGold.activeSelf);
        Assert.True(GameDataManager.OtherOpen);
        store.Close();
        Assert.False(AdManager.Instance.m_BottomBannerShown);
        Assert.False(GameDataManager.OtherOpen);
        Assert.Empty(Errors);
    }

    [Fact]
    public void FreeGold()
    {
        Play();
        Window_Store store = OpenStore();
        // With no video ready, the yes button only shows the not-ready message, and Gold stays 0.
        store.Btn_FreeGold();
        Assert.Equal("免费金币", CW().m_CWTitleText.text);
        Assert.Equal("观看一段视频可获得1个金币，是否观看？", CW().m_CWContent.text);
        CW().Btn_CWYes();
        Assert.Equal("视频还没准备好，请稍后再试。", CW().m_CWContent.text);
        Assert.Equal(0, GameDataManager.Gold);
        AdManager.Instance.m_VideoReady = true;
        // With a video ready, each of ten views adds one to both Gold and AdCount, so after i
        // views both equal i. The eleventh request shows the daily-limit message with the OK
        // button.
        for (int i = 1; i <= 10; i++)
        {
            store.Btn_FreeGold();
            CW().Btn_CWYes();
            Assert.Equal(i, GameDataManager.Gold);
            Assert.Equal(i, GameDataManager.AdCount);
        }
        Assert.Equal("10", store.m_GoldCount.text);
        store.Btn_FreeGold();
        Assert.Equal("今天的视频已经看完了，明天再来吧。", CW().m_CWContent.text);
        Assert.True(CW().m_CWOkGo.activeSelf);
        // The limit survives a relaunch; here the store is reached through the start screen's
        // store button.
        Play(false);
        Window<Window_Start>(WindowName.Window_Start).Btn_Store();
        store = Window<Window_Store>(WindowName.Window_Store);
        store.Btn_FreeGold();
        Assert.Equal("今天的视频已经看完了，明天再来吧。", CW().m_CWContent.text);
        // Setting ADTime to InstallTime minus 60*60*25 = 90000 lifts the limit. After advancing
        // 60*60*24 + 1 = 86401 in the same units, the offer still shows and AdCount is back to 0.
        GameDataManager.SaveSetting("ADTime", (long.Parse(Saved("Setting", "InstallTime")) - 60 * 60 * 25).ToString());
        store.Btn_FreeGold();
        Assert.Equal("观看一段视频可获得1个金币，是否观看？", CW().m_CWContent.text);
        EngineHost.Frame(60 * 60 * 24 + 1);
        store.Btn_FreeGold();
        Assert.Equal("观看一段视频可获得1个金币，是否观看？", CW().m_CWContent.text);
        Assert.Equal(0, GameDataManager.AdCount);
        Assert.Empty(Errors);
    }

    [Fact]
    public void RateForGold()
    {
        Play();
        // Passing Mission1 swaps the free-gold button for the rating button.
        GameManager.Instance.GoTo(1, false);
        Run(0.5f);
        Window_Store store = OpenStore();
        Assert.True(store.m_AppraiseGo.activeSelf);
        Assert.False(store.m_FreeGold.activeSelf);
        // Confirming opens LikeUrl and gives 2 gold at once, but the count text and the button
        // change only after Run(1.1f).
        store.Btn_Appraise();
        Assert.Equal("给我们好评可获得2个金币！", CW().m_CWContent.text);
        CW().Btn_CWYes();
        Assert.Contains("OpenURL: " + AppConst.LikeUrl, Log);
        Assert.Equal(2, GameDataManager.Gold);
        Run(1.1f);
        Assert.Equal("2", store.m_GoldCount.text);
        Assert.False(store.m_AppraiseGo.activeSelf);
        store.Close();
        // IsAppraise is saved, so after a relaunch the rating button stays hidden.
        Play(false);
        Assert.True(GameDataManager.IsAppraise);
        Window<Window_Start>(WindowName.Window_Start).Btn_Store();
        Assert.False(Window<Window_Store>(WindowName.Window_Store).m_AppraiseGo.activeSelf);
        Assert.Empty(Errors);
    }

    [Fact]
    public void GoldPacks()
    {
        Play();
        Window_Store store = OpenStore();
        StoreItem item = Item(store, "com.huangcun.coin10");
        Assert.Empty(Errors);
        Assert.Equal("10个金币", Text(item, "TitleText"));
        Assert.Equal(string.Empty, Text(item, "BtnBuy/MoneyText"));
        // Without ApproveNextPurchase the click fails: the failure is logged as an error, the
        // loading mask closes and no gold is added. When approved, it adds 10 gold, shows the
        // reward message and updates m_GoldCount.
        item.GetComponent<Button>().onClick.Invoke();
        Assert.Contains("购买失败!", Errors);
        Assert.False(IAPLoading.Instance.m_MaskImage.gameObject.activeSelf);
        Assert.Equal(0, GameDataManager.Gold);
        StandInStore.ApproveNextPurchase();
        item.GetComponent<Button>().onClick.Invoke();
        Assert.Equal("获得10个金币！", CW().m_CWContent.text);
        Assert.Equal(10, GameDataManager.Gold);
        Assert.Equal("10", store.m_GoldCount.text);
        Assert.False(IAPLoading.Instance.m_MaskImage.gameObject.activeSelf);
    }

    [Fact]
    public void PromotionAndRemoveAd()
    {
        Play();
        Window_Store store = OpenStore();
        StoreItem gift = Item(store, "com.huangcun.giftcoin50", true);
        Assert.Equal("50个金币", Text(gift, "TitleText"));
        // Right after launch the timed gift reads 03:59:5x, a countdown just under four hours.
        Assert.StartsWith("03:59:5", Text(gift, "TimeText"));
        StandInStore.ApproveNextPurchase();
        // Buying the gift hides its item and adds 50 gold. Buying removead then sets IsBuyAd
        // without adding gold, and a store opened afterwards shows no bottom banner.
        gift.GetComponent<Button>().onClick.Invoke();
        Assert.False(gift.gameObject.activeSelf);
        Assert.Equal(50, GameDataManager.Gold);
        StoreItem removeAd = Item(store, "com.huangcun.removead");
        StandInStore.ApproveNextPurchase();
        removeAd.GetComponent<Button>().onClick.Invoke();
        Assert.True(AdManager.IsBuyAd);
        Assert.Equal(50, GameDataManager.Gold);
        store.Close();
        OpenStore();
        Assert.False(AdManager.Instance.m_BottomBannerShown);
        // After a relaunch, a newly built gift item comes up inactive, because the gift was bought
        // before.
        Play(false);
        Window<Window_Start>(WindowName.Window_Start).Btn_Store();
        Assert.False(Item(Window<Window_Store>(WindowName.Window_Store), "com.huangcun.giftcoin50", true).gameObject.activeSelf);
    }

    [Fact]
    public void PromotionEnds()
    {
        Play();
        // InstallTime is moved 20 earlier and 20 seconds are run, so the countdown reads 03:59:3x,
        // below the fresh 03:59:5x. Advancing 4*60*60 = 14400 then runs it out and hides the item.
        GameDataManager.SaveSetting("InstallTime", (long.Parse(Saved("Setting", "InstallTime")) - 20).ToString());
        Run(20);
        StoreItem gift = Item(OpenStore(), "com.huangcun.giftcoin50", true);
        Assert.True(gift.gameObject.activeSelf);
        Assert.StartsWith("03:59:3", Text(gift, "TimeText"));
        EngineHost.Frame(4 * 60 * 60);
        Assert.False(gift.gameObject.activeSelf);
    }

    [Fact]
    public void IAPInitAndRestore()
    {
        Play(false);
        // IAP_Config maps coin30 to 30 coins and flags removead as the ad-removing product.
        Assert.Equal(30, IAPManager.Instance.IAP_Config.GetBuyNumByProduct_ID("com.huangcun.coin30"));
        Assert.True(IAPManager.Instance.IAP_Config.IsRemoveADProduct_ID("com.huangcun.removead"));
        // On a fresh IAPManager, the first BuyProduct gets no answer and the second gets exactly
        // one.
        IAPManager fresh = new IAPManager();
        int answers = 0;
        fresh.BuyProduct("com.huangcun.coin10", (paid, id) => answers++);
        Assert.Equal(0, answers);
        fresh.BuyProduct("com.huangcun.coin10", (paid, id) => answers++);
        Assert.Equal(1, answers);
        // Restore shows the loading mask, and a resume while the mask is up opens no pause window.
        // After 33.1 seconds the mask is gone, and a resume opens Window_Pause.
        Window<Window_Start>(WindowName.Window_Start).Btn_Restore();
        Assert.True(IAPLoading.Instance.m_MaskImage.gameObject.activeSelf);
        EngineHost.ApplicationPause(false);
        Assert.Null(Window<Window_Pause>(WindowName.Window_Pause));
        Run(33.1f);
        Assert.False(IAPLoading.Instance.m_MaskImage.gameObject.activeSelf);
        EngineHost.ApplicationPause(false);
        Assert.True(Window<Window_Pause>(WindowName.Window_Pause).gameObject.activeSelf);
        Assert.Empty(Errors);
    }

    [Fact]
    public void BannersAndInterstitials()
    {
        Play();
        // A pop shows the bottom banner while it is open, as does a LockSpriteBase pop after Init,
        // and opening a panel logs an interstitial. Once IsBuyAd is set, neither banners nor
        // interstitials appear.
        PopAd pop = Boot.Build("PopAd", typeof(PopAd)).GetComponent<PopAd>();
        MissionManager.Instance.OpenPop(pop);
        Assert.True(AdManager.Instance.m_BottomBannerShown);
        MissionManager.Instance.ClosePop();
        Assert.False(AdManager.Instance.m_BottomBannerShown);
        LockSpriteBase lockPop = Boot.Build("Lock", typeof(LockSpriteBase)).GetComponent<LockSpriteBase>();
        lockPop.Init();
        MissionManager.Instance.OpenPop(lockPop);
        Assert.True(AdManager.Instance.m_BottomBannerShown);
        MissionManager.Instance.ClosePop();
        Assert.False(AdManager.Instance.m_BottomBannerShown);
        PanelBase panel = Boot.Build("Panel", typeof(PanelBase)).GetComponent<PanelBase>();
        MissionManager.Instance.OpenPanel(panel);
        Assert.Contains("Ad: interstitial", Log);
        AdManager.IsBuyAd = true;
        Log.Clear();
        MissionManager.Instance.OpenPop(pop);
        MissionManager.Instance.ClosePanel();
        MissionManager.Instance.OpenPanel(panel);
        Assert.False(AdManager.Instance.m_BottomBannerShown);
        Assert.DoesNotContain("Ad: interstitial", Log);
        Assert.Empty(Errors);
    }

    [Fact]
    public void MissionVideoAd()
    {
        Play();
        // GoTo(2, false) with no video ready leaves GoMission3VideoAd false; with a video ready,
        // GoTo(3, false) sets GoMission4VideoAd.
        GameManager.Instance.GoTo(2, false);
        Run(0.5f);
        Assert.False(GameDataManager.GetOpreationData("GoMission3VideoAd"));
        AdManager.Instance.m_VideoReady = true;
        GameManager.Instance.GoTo(3, false);
        Run(0.5f);
        Assert.True(GameDataManager.GetOpreationData("GoMission4VideoAd"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void Pause()
    {
        Play();
        // A pause and resume shortly after BuyProduct open no pause window. After Run(3.1f), a
        // resume opens it together with the center banner.
        IAPManager.Instance.BuyProduct("com.huangcun.coin10");
        EngineHost.ApplicationPause(true);
        EngineHost.ApplicationPause(false);
        Assert.Null(Window<Window_Pause>(WindowName.Window_Pause));
        Run(3.1f);
        EngineHost.ApplicationPause(false);
        Window_Pause pause = Window<Window_Pause>(WindowName.Window_Pause);
        Assert.True(pause.gameObject.activeSelf);
        Assert.True(AdManager.Instance.m_CenterBannerShown);
        // The pause window's ad button opens a store URL, and Close hides both the window and the
        // center banner.
        pause.Btn_AdClick();
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=YOUR_APP_PACKAGE_ID", Log);
        pause.Close();
        Assert.False(pause.gameObject.activeSelf);
        Assert.False(AdManager.Instance.m_CenterBannerShown);
        Assert.Empty(Errors);
    }

    [Fact]
    public void RatingPrompt()
    {
        Play();
        // The rating prompt opens over a running chat with the black overlay on, and Run(0.6f)
        // lets the overlay clear. Confirming opens LikeUrl and returns to the start screen,
        // closing the chat and common windows and leaving no mission.
        Window_Chat.GetWindow().StartChat("52");
        UIRoot.Instance.m_BlackImage.gameObject.SetActive(true);
        Window_Aprise aprise = WindowManager.Instance.OpenWindow<Window_Aprise>(WindowName.Window_Aprise);
        Assert.Equal("感谢你玩到最后！喜欢的话给我们一个好评吧。", aprise.m_ContentText.text);
        Assert.Equal("好评", aprise.m_ApriseText.text);
        Assert.Equal("取消", aprise.m_CancelText.text);
        Run(0.6f);
        Assert.False(UIRoot.Instance.m_BlackImage.gameObject.activeSelf);
        aprise.Btn_Aprise();
        Assert.Contains("OpenURL: " + AppConst.LikeUrl, Log);
        Assert.False(aprise.gameObject.activeSelf);
        Assert.False(Window<Window_Chat>(WindowName.Window_Chat).gameObject.activeSelf);
        Assert.False(Window<Window_Common>(WindowName.Window_Common).gameObject.activeSelf);
        Assert.True(Window<Window_Start>(WindowName.Window_Start).gameObject.activeSelf);
        Assert.Null(MissionManager.Instance.m_MissionNow);
        Assert.Empty(Errors);
    }
}
