/*
 * Tests the in-game common bar and the windows it leads to: gold display, idle hint timing and
 * click effect, the mission name id, paying gold to skip a puzzle, resetting a puzzle, confirm
 * dialog texts and callbacks, and buying and browsing tips. Each test launches a fresh game on its
 * own save folder, builds any lock it needs with View, and drives the windows through their button
 * methods and Run. Most end by checking that nothing logged an error.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InGameTests : GameTest
{
    static Window_Common Common { get { return Window<Window_Common>(WindowName.Window_Common); } }

    static Window_CW CW { get { return Window<Window_CW>(WindowName.Window_CW); } }

    static string Txt(TextID id)
    {
        // TextID values are cast to int and then to a string, since text keys are numeric strings.
        return LanguageManager.Instance.GetText(((int)id).ToString());
    }

    static T Field<T>(object o, string name)
    {
        // Reads a non-public instance field by name; GetField returns null for a wrong name, so
        // GetValue then throws.
        return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    }

    /// <summary>
    /// A lock view (pop) of the started mission carrying the given components beside the lock
    /// </summary>
    static T View<T>(string operation, params System.Type[] parts) where T : LockBase
    {
        // The lock component comes first and is returned; parts adds components such as
        // ComponentSkip or ComponentReset.
        List<System.Type> types = new List<System.Type> { typeof(T) };
        types.AddRange(parts);
        GameObject go = Boot.Build(operation, types.ToArray());
        go.transform.SetParent(MissionManager.Instance.m_MissionNow.transform, false);
        T lockView = go.GetComponent<T>();
        lockView.m_OpreationName = operation;
        // Any skip or reset component present is pointed at this lock, so the common bar's skip
        // and reset buttons act on it.
        ComponentSkip skip = go.GetComponent<ComponentSkip>();
        if (skip != null) skip.m_Lock = lockView;
        ComponentReset reset = go.GetComponent<ComponentReset>();
        if (reset != null) reset.m_Lock = lockView;
        return lockView;
    }

    [Fact]
    public void InGameBar_ShowsGoldAndOpensWindows()
    {
        Launch();
        GameDataManager.Gold = 7;
        Run(0.1f);
        Assert.Equal("7", Common.m_GoldCount.text);

        // Shows the guide finger first, so the next step can check that opening help hides it.
        UIRoot.Instance.m_Guide.TipFinger(Vector2.zero);
        Common.Btn_Help();
        Assert.True(Window<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip).gameObject.activeSelf);
        Assert.False(UIRoot.Instance.m_Guide.m_FingerImage.gameObject.activeSelf);
        Window<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip).Btn_FirstPanelClose();

        GameObject panel = Boot.Build("Panel", typeof(PanelBase));
        GameObject pop = Boot.Build("Pop", typeof(PopBase));
        panel.GetComponent<PanelBase>().Btn_Open();
        pop.GetComponent<PopBase>().Btn_Open();
        // Closing the pop leaves the panel open; only the panel close button hides the panel.
        Common.Btn_PopClose();
        Assert.False(pop.activeSelf);
        Assert.True(panel.activeSelf);
        Common.Btn_PanelClose();
        Assert.False(panel.activeSelf);
        Assert.Empty(Errors);
    }

    [Fact]
    public void IdleHint_FingerMusicAndClickEffect()
    {
        Launch();
        GameObject finger = UIRoot.Instance.m_Guide.m_FingerImage.gameObject;
        // With no guide setting saved, 35 idle seconds do not show the finger.
        Run(35);
        Assert.False(finger.activeSelf);

        GameDataManager.SaveSetting("HasGuide", "1");
        Run(20);
        // Saving an operation restarts the idle wait: the finger is still hidden 20 s later but
        // shows by 31 s, and the random music clip gets loaded.
        GameDataManager.SaveOperationData("Probe");
        Run(20);
        Assert.False(finger.activeSelf);
        Run(11);
        Assert.True(finger.activeSelf);
        Assert.True(Field<Dictionary<SoundName, AudioClip>>(SoundManager.Instance, "m_Clips").ContainsKey(SoundName.randomMusic));

        // While the store is open, 30 s pass without the finger appearing.
        Common.Btn_Store();
        Run(30);
        Assert.False(finger.activeSelf);

        RectTransform effect = Common.m_ClickEffectTrans;
        Vector2 button = Common.m_SkipImage.rectTransform.position;
        // A press just over the skip button leaves the click effect at zero scale. A press on
        // empty screen at (600, 330) moves the effect there and scales it above 0.5.
        EngineHost.SetMouse(button + new Vector2(1, 1), true);
        Run(0.1f);
        Assert.Equal(Vector3.zero, effect.localScale);
        EngineHost.SetMouse(new Vector2(600, 330), true);
        Run(0.1f);
        Assert.Equal(new Vector3(600, 330, 0), effect.position);
        Assert.True(effect.localScale.x > 0.5f);
        Assert.Empty(Errors);
    }

    [Fact]
    public void RefreshName_TakesMissionNameIdFromIndex()
    {
        Launch();
        Assert.Equal("翻车", LanguageManager.Instance.GetText(Field<string>(Common, "m_MissionNameID")));
        // Going to mission index 1 sets the name id to 112.
        GameManager.Instance.GoTo(1, false);
        Run(0.1f);
        Assert.Equal("112", Field<string>(Common, "m_MissionNameID"));
    }

    [Fact]
    public void SkipPuzzle_ForGold()
    {
        Launch();
        LockBase view = View<LockBase>("SkipLock", typeof(ComponentSkip));
        ComponentSkip skip = view.GetComponent<ComponentSkip>();
        // The skip costs 3 gold and needs SkipPre saved first; before that, Skip opens no confirm
        // window.
        skip.m_Num = 3;
        skip.m_NeedPreOperation = "SkipPre";
        view.Init();
        MissionManager.Instance.OpenPop(view);
        Run(0.1f);
        Common.Btn_Skip();
        Assert.Null(CW);
        GameDataManager.SaveOperationData("SkipPre");
        Run(0.1f);
        Assert.Equal("3", Common.m_SkipText.text);

        GameDataManager.Gold = 2;
        // With 2 gold the confirm names a cost of 3. Yes then reports too little gold, and a
        // second Yes opens the store with the lock still shut and no gold taken.
        Common.Btn_Skip();
        Assert.Equal(Txt(TextID.ConfirmUseSkipGold).Replace("[consume]", "3"), CW.m_CWContent.text);
        CW.Btn_CWYes();
        Assert.Equal(Txt(TextID.GoldNotEnough), CW.m_CWContent.text);
        CW.Btn_CWYes();
        Assert.True(Window<Window_Store>(WindowName.Window_Store).gameObject.activeSelf);
        Assert.False(view.m_LockOpend);
        Assert.Equal(2, GameDataManager.Gold);

        GameDataManager.Gold = 5;
        // With 5 gold the skip opens the lock and leaves 5 − 3 = 2. It writes the lock's name into
        // the mission save and disables the skip and reset controls.
        Common.Btn_Skip();
        CW.Btn_CWYes();
        Assert.True(view.m_LockOpend);
        Assert.Equal(2, GameDataManager.Gold);
        Assert.Contains("SkipLock", File.ReadAllText(Path.Combine(Save, "Misssion")));
        Assert.False(Common.m_SkipImage.enabled || Common.m_SkipText.enabled || Common.m_ResetImage.enabled);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ResetPuzzle_LightOnBackToStart()
    {
        Launch();
        LockLightOn view = View<LockLightOn>("LockGame4", typeof(ComponentReset));
        view.replaceSprites = new[] { Resources.Load<Sprite>("LightOn"), Resources.Load<Sprite>("LightOff") };
        view.m_Triggers = new Image[36];
        for (int i = 0; i < 36; i++)
        {
            view.m_Triggers[i] = new GameObject("Light" + i, typeof(Image)).GetComponent<Image>();
            view.m_Triggers[i].transform.SetParent(view.transform, false);
            view.m_Triggers[i].sprite = view.replaceSprites[1];
        }
        view.Init();
        MissionManager.Instance.OpenPop(view);
        Run(0.1f);
        Sprite[] start = System.Array.ConvertAll(view.m_Triggers, t => t.sprite);
        // Clicking light 14 changes the sprites, and reset restores the start set.
        view.Btn_TriggerClick(14);
        Assert.NotEqual(start, System.Array.ConvertAll(view.m_Triggers, t => t.sprite));
        Common.Btn_Reset();
        Assert.Equal(start, System.Array.ConvertAll(view.m_Triggers, t => t.sprite));

        // Once the pop is closed, reset is disabled and a click's change stays; reopening the pop
        // enables reset again.
        Common.Btn_PopClose();
        Assert.False(Common.m_ResetImage.enabled);
        view.Btn_TriggerClick(14);
        Common.Btn_Reset();
        Assert.NotEqual(start, System.Array.ConvertAll(view.m_Triggers, t => t.sprite));
        MissionManager.Instance.OpenPop(view);
        Assert.True(Common.m_ResetImage.enabled);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ConfirmDialogs_TextsAndCallbacks()
    {
        Launch();
        Window_CW cw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
        bool closedFirst = false;
        // With too little gold for a cost of 1, only the OK button shows, with the not-enough
        // text.
        cw.ShowUseGoldConfirm(1, () => closedFirst = !cw.gameObject.activeSelf);
        Assert.Equal(Txt(TextID.GoldNotEnough), cw.m_CWContent.text);
        Assert.True(cw.m_CWOkGo.activeSelf && !cw.m_CWYNGo.activeSelf);

        GameDataManager.Gold = 3;
        // With 3 gold and a cost of 2, Yes closes the window before the callback runs, then leaves
        // 1 gold.
        cw.ShowUseGoldConfirm(2, () => closedFirst = !cw.gameObject.activeSelf);
        Assert.Equal(Txt(TextID.ConfirmUseUnlockGold).Replace("[consume]", "2"), cw.m_CWContent.text);
        Assert.Equal(Txt(TextID.BtnCancel), cw.m_CWNoText.text);
        cw.Btn_CWYes();
        Assert.True(closedFirst);
        Assert.Equal(1, GameDataManager.Gold);

        bool finished = false;
        // Cancel closes the dialog before the callback runs and brings up the start window.
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowCongratulation(() => finished = !cw.gameObject.activeSelf);
        Assert.Equal(Txt(TextID.CongratulationContent), cw.m_CWContent.text);
        cw.Btn_CWCancel();
        Assert.True(finished);
        Assert.True(Window<Window_Start>(WindowName.Window_Start).gameObject.activeSelf);

        cw.ShowConnectionFailed();
        Assert.Equal(Txt(TextID.ConnectionFailedTitle) + Txt(TextID.ConnectionFailedContent), cw.m_CWTitleText.text + cw.m_CWContent.text);
        Assert.Equal(Txt(TextID.BtnYes), cw.m_CWOKText.text);
        bool reset = false;
        // The callback runs immediately, with no button pressed.
        cw.ShowResetConfirm(() => reset = true);
        Assert.True(reset);
        Assert.Empty(Errors);
    }

    [Fact]
    public void HintWindow_BuyShowAndBrowseTips()
    {
        Launch();
        // The first open offers a hint for 1 gold. Buying with too little gold shows the
        // not-enough dialog and closes the tip window.
        Common.Btn_Help();
        Window_AlreadyBuyTip tip = Window<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
        Assert.True(tip.transform.Find("FirstBuyPanel").gameObject.activeSelf);
        Assert.Equal(Txt(TextID.AGTitle).Replace("[consume]", "1"), tip.firstCcontentText.text);
        tip.Btn_FirstPanelBuyTip();
        Assert.Equal(Txt(TextID.GoldNotEnough), CW.m_CWContent.text);
        Assert.False(tip.gameObject.activeSelf);

        GameDataManager.Gold = 5;
        Common.Btn_Help();
        // With 5 gold, buying leaves 4 and shows tip 1001 with sprite Tip1001.
        tip.Btn_FirstPanelBuyTip();
        Assert.Equal(4, GameDataManager.Gold);
        Assert.True(tip.transform.Find("TipsPanel").gameObject.activeSelf);
        Assert.Equal("1001", tip.m_PicName.text);
        Assert.Equal("Tip1001", tip.m_TipImage.sprite.name);

        // Two steps forward reach tip 1003 and leave 1 gold; the tip save then records three
        // unlocked tips.
        tip.OnBtnNextTouch();
        tip.OnBtnNextTouch();
        Assert.Equal(1, GameDataManager.Gold);
        Assert.Equal("1003", tip.m_PicName.text);
        Assert.Equal(3, File.ReadAllText(Path.Combine(Save, "TipConsume")).Split("\"unlock\":true").Length - 1);
        // Stepping back shows tip 1002, and closing clears OtherOpen.
        tip.OnBtnPreTouch();
        Assert.Equal("1002", tip.m_PicName.text);
        tip.Close();
        Assert.False(GameDataManager.OtherOpen);

        GameDataManager.SaveOperationData("SecondOpenPhone");
        // After SecondOpenPhone is saved, help reopens on 1002, the tip last viewed.
        Common.Btn_Help();
        Assert.Equal("1002", tip.m_PicName.text);
        Assert.Empty(Errors);
    }
}
