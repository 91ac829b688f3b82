/*
 * Drives the start screen, the settings window and the save data through their button handlers,
 * then checks the effect on windows, the running mission, sound and stored values. Each test
 * begins with Launch: Launch() goes straight into Mission1, and Launch(false) is used where a test
 * starts from the start screen. Playing and Played read the current mission and SoundManager's
 * clip cache. Saved looks up a value by save-file name and key. Many tests end by asserting that
 * Errors is empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StartScreenTests : GameTest
{
    /// <summary>
    /// Fetched through Window on every access rather than cached, so each use after BackToStart or
    /// a relaunch asks again for the start window.
    /// </summary>
    Window_Start Start { get { return Window<Window_Start>(WindowName.Window_Start); } }

    /// <summary>
    /// Name of the running mission, or null when MissionManager has none; this null is how tests
    /// tell that a button started nothing.
    /// </summary>
    static MissionName? Playing()
    {
        MissionBase now = MissionManager.Instance.m_MissionNow;
        return now == null ? (MissionName?)null : now.m_MissionName;
    }

    /// <summary>
    /// Reads SoundManager's private m_Clips dictionary by reflection. A sound counts as played once
    /// a clip is held under its name, so this cannot tell whether it is still audible. If the field
    /// is renamed or made static, GetField returns null and the call throws.
    /// </summary>
    static bool Played(SoundName name)
    {
        object clips = typeof(SoundManager).GetField("m_Clips", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SoundManager.Instance);
        return ((Dictionary<SoundName, AudioClip>)clips).ContainsKey(name);
    }

    [Fact]
    public void PlayStartsTheRightMission()
    {
        Launch(false);
        // StartMission(2) is run and left first, yet the mission panel still opens Mission1. Only
        // after GoTo(2, false) records Mission1Finish as "1" does the panel open Mission3 instead.
        GameManager.Instance.StartMission(2);
        GameManager.Instance.BackToStart();
        Start.Btn_OpenMissionPanel();
        Assert.Equal(MissionName.Mission1, Playing());
        Assert.False(Start.gameObject.activeSelf);
        GameManager.Instance.GoTo(2, false);
        Assert.Equal("1", Saved("Setting", "Mission1Finish"));
        GameManager.Instance.BackToStart();
        Start.Btn_OpenMissionPanel();
        Assert.Equal(MissionName.Mission3, Playing());

        GameManager.Instance.BackToStart();
        // RefreshMission(1) shows a locked entry: both lock images are on, and clicking it starts
        // nothing.
        Start.RefreshMission(1);
        Assert.True(Start.m_MissionLock.enabled && Start.m_MissionLock1.enabled);
        Start.Btn_MissionClick();
        Assert.Null(Playing());
        // The three steps net to -1 from entry 1. The entry they reach has both locks off, and
        // clicking it starts Mission1.
        Start.Btn_MissionNext(1);
        Start.Btn_MissionNext(-1);
        Start.Btn_MissionNext(-1);
        Assert.False(Start.m_MissionLock.enabled || Start.m_MissionLock1.enabled);
        Start.Btn_MissionClick();
        Assert.Equal(MissionName.Mission1, Playing());

        GameManager.Instance.BackToStart();
        // With HasEndGame set, the panel button shows PanelGameOver instead of starting any
        // mission.
        GameDataManager.HasEndGame = true;
        Start.Btn_OpenMissionPanel();
        Assert.True(Start.PanelGameOver.activeSelf);
        Assert.Null(Playing());
        Assert.Empty(Errors);
    }

    [Fact]
    public void DeleteSaveBothWays()
    {
        // Launch() enters Mission1 directly. Its object is kept so that its destruction can be
        // checked after the delete.
        Launch();
        MissionBase mission1 = MissionManager.Instance.m_MissionNow;
        // An operation flag tied to Mission1 is saved to a file named Mission1 under Save, and the
        // delete must remove that file.
        GameDataManager.SaveOperationData("Rouse", MissionName.Mission1);
        GameDataManager.SaveGetBagData("M1GreenBadge");
        GameDataManager.SaveOperationData("Rouse");
        Assert.True(File.Exists(Path.Combine(Save, "Mission1")));
        GameManager.Instance.BackToStart();
        // Deleting goes through the confirmation window in yes/no mode. Nothing is removed until
        // Btn_CWYes, and Run(0.1f) lets time pass so the deletion completes.
        Start.Btn_DeleteMissionInfo();
        Window_CW cw = Window<Window_CW>(WindowName.Window_CW);
        Assert.True(cw.gameObject.activeSelf && cw.m_CWYNGo.activeSelf);
        Assert.Equal("确定要删除存档吗？", cw.m_CWContent.text);
        cw.Btn_CWYes();
        Run(0.1f);
        Assert.False(File.Exists(Path.Combine(Save, "Mission1")));
        // LastMission drops to -1. Unity's overloaded == reports the destroyed mission object as
        // null.
        Assert.Equal(-1, GameDataManager.LastMission);
        Assert.True(mission1 == null);

        Start.Btn_OpenMissionPanel();
        Assert.Empty(GameDataManager.m_BagData);
        Assert.False(GameDataManager.GetOpreationData("Rouse"));
        // Progress, gold and a setting are stored now, so that Btn_DeleteInfos below can be shown
        // to wipe only the progress.
        GameDataManager.SaveGetBagData("M1GreenBadge");
        GameDataManager.SaveMissionData("Chapter", "2");
        GameDataManager.Gold = 5;
        GameDataManager.IsOpenSound = false;
        GameManager.Instance.BackToStart();
        GameDataManager.HasEndGame = true;
        Start.Btn_OpenMissionPanel();
        // CloseDelete dismisses PanelGameOver without deleting anything; the panel is then
        // reopened before Btn_DeleteInfos.
        Start.CloseDelete();
        Assert.False(Start.PanelGameOver.activeSelf);
        Start.Btn_OpenMissionPanel();
        // Btn_DeleteInfos removes the BagData and Misssion files, resets Chapter to 1 and starts
        // Mission1. Gold stays 5, and OpenSound keeps its off value, which is stored as an empty
        // string.
        Start.Btn_DeleteInfos();
        Run(0.1f);
        Assert.False(Start.PanelGameOver.activeSelf);
        Assert.Equal(MissionName.Mission1, Playing());
        Assert.False(File.Exists(Path.Combine(Save, "BagData")));
        Assert.False(File.Exists(Path.Combine(Save, "Misssion")));
        Assert.Empty(GameDataManager.m_BagData);
        Assert.Equal(1, GameDataManager.GetMissionData("Chapter", 1));
        Assert.Equal(5, GameDataManager.Gold);
        Assert.Equal("", Saved("Setting", "OpenSound"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void ButtonsThatLeaveTheScreen()
    {
        Launch(false);
        List<string> logs = new List<string>();
        // Collects every log message, so opening a URL is checked through its "OpenURL: " log
        // line.
        Application.logMessageReceived += (c, s, t) => logs.Add(c);
        Start.Btn_Store();
        Assert.True(Window<Window_Store>(WindowName.Window_Store).gameObject.activeSelf);
        Start.Btn_SettingClick();
        Window_Setting setting = Window<Window_Setting>(WindowName.Window_Setting);
        Assert.True(setting.gameObject.activeSelf);
        // Opened from the start screen, the settings window hides m_HorizontalGo;
        // HomeReturnsToStart shows it active when settings is opened from a mission.
        Assert.False(setting.m_HorizontalGo.activeSelf);
        Start.Btn_Like();
        Start.Btn_MoreGame();
        Start.Btn_Privacy();
        Assert.Contains("OpenURL: " + AppConst.LikeUrl, logs);
        Assert.Contains("OpenURL: " + AppConst.MoreGameUrl, logs);
        Assert.Contains("OpenURL: http://www.game-studio.example/privacy.html", logs);
        // The first Btn_OpenConsolo leaves a LogToScreen on the GameManager. m_DrawWindow is then
        // forced off so that the second click can be seen turning drawing back on.
        Start.Btn_OpenConsolo();
        LogToScreen console = GameManager.Instance.GetComponent<LogToScreen>();
        Assert.NotNull(console);
        console.m_DrawWindow = false;
        Start.Btn_OpenConsolo();
        Assert.True(console.m_DrawWindow);
        Assert.Empty(Errors);
    }

    [Fact]
    public void RefreshLanguageSetsStartTexts()
    {
        // The Setting file is written before Launch so that startup reads it. Language "2" selects
        // the English texts and StartTiTle[1], and FirstGame "1" is the value a launched game
        // stores.
        Directory.CreateDirectory(Save);
        Dictionary<string, string> setting = new Dictionary<string, string> { { "FirstGame", "1" }, { "Language", "2" } };
        File.WriteAllText(Path.Combine(Save, "Setting"), JsonUtility.ToJson(new SerializationDictionary<string, string>(setting)));
        Launch(false);
        Assert.Equal("Restore purchases", Start.m_RestoreText.text);
        Assert.Equal("Delete the saved game?", Start.DeleteText.text);
        Assert.Equal("OK", Start.YesText.text);
        Assert.Equal("Cancel", Start.NoText.text);
        Assert.Same(Start.StartTiTle[1], Start.m_StartTiTle.sprite);
    }

    [Fact]
    public void SoundClickFlipsSound()
    {
        Launch(false);
        SoundManager sound = SoundManager.Instance;
        Assert.True(sound.m_ASBGM.isPlaying);
        Start.Btn_SettingClick();
        Window_Setting setting = Window<Window_Setting>(WindowName.Window_Setting);
        Assert.Equal("ON", setting.m_SoundText.text);
        // Turning sound off stores OpenSound as an empty string, stops the BGM source and moves
        // the knob to x = 55. Run(0.5f) passes time before the position is checked.
        setting.Btn_SoundClick();
        Run(0.5f);
        Assert.Equal("", Saved("Setting", "OpenSound"));
        Assert.False(sound.m_ASBGM.isPlaying);
        Assert.Equal("OFF", setting.m_SoundText.text);
        Assert.Equal(55f, setting.m_SoundBtnTrans.anchoredPosition.x, 2);
        Assert.True(setting.m_SoundTrigger.raycastTarget);
        // While sound is off, neither PlayBGM nor PlayLoopEffect starts its audio source.
        sound.PlayBGM(SoundName.lastroom);
        sound.PlayLoopEffect(SoundName.river);
        Assert.False(sound.m_ASBGM.isPlaying || sound.m_ASEffect.isPlaying);
        // Turning sound on again stores "True", resumes BGM and returns the knob to x = 0.
        setting.Btn_SoundClick();
        Run(0.5f);
        Assert.Equal("True", Saved("Setting", "OpenSound"));
        Assert.True(sound.m_ASBGM.isPlaying);
        Assert.Equal("ON", setting.m_SoundText.text);
        Assert.Equal(0f, setting.m_SoundBtnTrans.anchoredPosition.x, 2);
    }

    [Fact]
    public void LanguageClickStepsLanguages()
    {
        Launch(false);
        Start.Btn_SettingClick();
        Window_Setting setting = Window<Window_Setting>(WindowName.Window_Setting);
        // The first click saves Language "1" and shows Traditional Chinese texts, including on the
        // start window behind the settings window.
        setting.Btn_LanguageClick();
        Assert.Equal("1", Saved("Setting", "Language"));
        Assert.Equal("設定", setting.m_TitleText.text);
        Assert.Equal("繁體中文", setting.m_LanguageText.text);
        Assert.Equal("恢復購買", Start.m_RestoreText.text);
        // Six more clicks, seven in all, leave Language at 7, which shows Simplified Chinese and
        // title sprite 0.
        for (int i = 0; i < 6; i++)
        {
            setting.Btn_LanguageClick();
        }
        Assert.Equal(7, GameDataManager.Language);
        Assert.Equal("设置", setting.m_TitleText.text);
        Assert.Equal("简体中文", setting.m_LanguageText.text);
        Assert.Equal("恢复购买", Start.m_RestoreText.text);
        Assert.Same(Start.StartTiTle[0], Start.m_StartTiTle.sprite);
        Assert.Empty(Errors);
    }

    [Fact]
    public void HomeReturnsToStart()
    {
        // The chat window is fetched now so that it can be checked as hidden after Home.
        Launch();
        MissionBase mission = MissionManager.Instance.m_MissionNow;
        Window_Chat chat = Window_Chat.GetWindow();
        // Btn_BackToStart in the mission's common window opens settings in its in-mission layout,
        // with m_HorizontalGo shown.
        Window<Window_Common>(WindowName.Window_Common).Btn_BackToStart();
        Window_Setting setting = Window<Window_Setting>(WindowName.Window_Setting);
        Assert.True(setting.m_HorizontalGo.activeSelf);
        // Btn_Home closes settings, hides the mission and the common, bag and chat windows, clears
        // the running mission and OtherOpen, and shows the start window.
        setting.Btn_Home();
        Assert.False(setting.gameObject.activeSelf);
        Assert.False(mission.gameObject.activeSelf);
        Assert.Null(Playing());
        Assert.False(Window<Window_Common>(WindowName.Window_Common).gameObject.activeSelf);
        Assert.False(Window<Window_Bag>(WindowName.Window_Bag).gameObject.activeSelf);
        Assert.False(chat.gameObject.activeSelf);
        Assert.True(Start.gameObject.activeSelf);
        Assert.False(GameDataManager.OtherOpen);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ProgressSurvivesRestart()
    {
        Launch();
        // Each kind of saved data is written once; the second Launch then reloads everything.
        GameDataManager.SaveOperationData("Wood");
        GameDataManager.SaveOperationData("UseM3Rocker", MissionName.Mission3);
        GameDataManager.SaveMissionData("Chapter", "2");
        GameDataManager.SaveMissionData("TipIndex", "3");
        GameDataManager.SaveGetBagData("M1GreenBadge");
        GameDataManager.SaveGetBagData("M3Match");
        // SaveUseBagData takes M3Match back out, so only M1GreenBadge is expected in m_BagData
        // after the reload.
        GameDataManager.SaveUseBagData("M3Match");
        GameDataManager.Gold = 7;
        GameDataManager.SaveSetting("HasGuide", "1");
        Launch();
        Start.Btn_OpenMissionPanel();
        Assert.Equal(7, GameDataManager.Gold);
        Assert.True(GameDataManager.GetSetttingData("HasGuide"));
        Assert.True(GameDataManager.GetOpreationData("Wood"));
        Assert.False(GameDataManager.GetOpreationData("Fire"));
        Assert.True(GameDataManager.GetOpreationData("UseM3Rocker", MissionName.Mission3));
        Assert.Equal(2, GameDataManager.GetMissionData("Chapter"));
        Assert.Equal(3, GameDataManager.GetMissionData("TipIndex"));
        Assert.Equal(new[] { "M1GreenBadge" }, GameDataManager.m_BagData);
        BagItem slot;
        // The reloaded badge also reaches the bag window, whose slot shows its icon.
        Assert.True(Window<Window_Bag>(WindowName.Window_Bag).GetItem("M1GreenBadge", out slot) && slot.m_Icon.enabled);
        Assert.Equal("2", Saved("Misssion", "Chapter"));
        Assert.Empty(Errors);

        // Truncated JSON in BagData and Misssion makes the next launch log both damage errors,
        // with the Misssion one left as the floating text. Bag items and the Wood flag are
        // dropped, while Gold 7 survives.
        File.WriteAllText(Path.Combine(Save, "BagData"), "{\"list\":[");
        File.WriteAllText(Path.Combine(Save, "Misssion"), "{\"keys\":[");
        Launch();
        Start.Btn_OpenMissionPanel();
        Assert.Contains(Errors, e => e.StartsWith("道具存档信息损坏！"));
        Assert.Contains(Errors, e => e.StartsWith("关卡存档损坏！"));
        Assert.Equal("关卡存档损坏！", UIRoot.Instance.m_FloatingText.text);
        Assert.Empty(GameDataManager.m_BagData);
        Assert.False(GameDataManager.GetOpreationData("Wood"));
        Assert.Equal(7, GameDataManager.Gold);
    }

    [Fact]
    public void Mission1PlaysFootstepsOncePassed()
    {
        // A BeginGame object is placed under the running Mission1. After the mission is passed and
        // GoTo(0, false) returns to it, the object is active and the footsteps clip is loaded.
        Launch();
        GameObject begin = Boot.Build("BeginGame", typeof(BeginGame));
        begin.transform.SetParent(MissionManager.Instance.m_MissionNow.transform, false);
        begin.SetActive(true);
        Assert.False(Played(SoundName.footSteps));
        GameManager.Instance.GoTo(1, false);
        Assert.True(GameManager.Instance.IsMissionPass(MissionName.Mission1));
        GameManager.Instance.GoTo(0, false);
        Assert.True(begin.activeInHierarchy);
        Assert.True(Played(SoundName.footSteps));
    }
}
