/*
 * Plays the story missions through the running game and checks their scripted results: which chats
 * play, which operation keys get saved, and what the scene shows after events and timed waits.
 * Start launches the game and collects chat ids from log lines into Chats. Put adds a component
 * object to a mission prefab before that mission loads, and Live later finds its loaded copy by
 * name under the current mission, so content must be placed before Enter or Go. Enter starts
 * mission 1 from the start screen with a played save; Go jumps to another mission by index. Talk,
 * Done and Tap click through chats, preset saved keys, and click the guide.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MissionTests : GameTest
{
    /// <summary>
    /// Chat ids in the order they were logged. Each Start clears the list, including the Start
    /// inside Enter.
    /// </summary>
    readonly List<string> Chats = new List<string>();

    /// <summary>
    /// Null when no mission is loaded, which Ending checks after going back to the start screen.
    /// </summary>
    static MissionBase Now { get { return MissionManager.Instance.m_MissionNow; } }

    void Start(bool firstGame)
    {
        Launch(firstGame);
        Chats.Clear();
        Application.logMessageReceived += (condition, stack, type) =>
        {
            // Only log lines that begin with the chat prefix count. Substring(15) drops that
            // 15-character prefix and keeps the id that follows it.
            if (condition.StartsWith("=====对话ID=====:")) Chats.Add(condition.Substring(15));
        };
    }

    /// <summary>
    /// Scene content: an object carrying T in mission prefab `mission`, built as Boot builds prefabs
    /// </summary>
    static T Put<T>(int mission, string name = null) where T : Component
    {
        // The object is named after its type unless a name is given. Live relies on that name to
        // find the loaded copy.
        GameObject go = Boot.Build(name ?? typeof(T).Name, typeof(T));
        // The index is converted to a MissionName to pick the prefab. For example, Put<T>(1) goes
        // into Mission2, the same mission that Go(1) loads.
        go.transform.SetParent(Resources.Load<GameObject>(((MissionName)mission).ToString()).transform, false);
        go.SetActive(true);
        return go.GetComponent<T>();
    }

    static T Live<T>(T asset) where T : Component
    {
        // Looks only at direct children of the current mission, so the name must be unique there.
        // If no child has that name, Find returns null and the call throws.
        return Now.transform.Find(asset.name).GetComponent<T>();
    }

    /// <summary>
    /// Launches a played save, builds mission 1's scene content and presses Play on the start screen
    /// </summary>
    T Enter<T>(Func<T> scene) where T : Component
    {
        Start(false);
        T asset = scene();
        Window<Window_Start>(WindowName.Window_Start).Btn_OpenMissionPanel();
        Run(0.5f);
        // When the scene content is the mission component itself, as Chapters returns, the running
        // mission is returned directly. Casting through Component is needed because T cannot be
        // cast straight to MissionBase.
        return asset is MissionBase ? (T)(Component)Now : Live(asset);
    }

    /// <summary>
    /// From mission 1 (first launch) to mission `index` with its scene content
    /// </summary>
    T Go<T>(int index, T asset) where T : Component
    {
        Now.Btn_GoToMission(index);
        Run(0.5f);
        return Live(asset);
    }

    static void Talk()
    {
        Window_Chat chat = Window<Window_Chat>(WindowName.Window_Chat);
        // At most 300 clicks of 0.1 s each, so a chat that never closes ends the loop instead of
        // hanging it. The loop stops as soon as the window is gone or inactive.
        for (int i = 0; i < 300 && chat != null && chat.gameObject.activeSelf; i++)
        {
            chat.Btn_ContentClick();
            Run(0.1f);
        }
    }

    static void Done(params string[] keys)
    {
        // Marks keys as done so that story steps gated on them can run without replaying earlier
        // puzzles.
        foreach (string key in keys) GameDataManager.SaveOperationData(key);
    }

    static bool Saved(string key)
    {
        return GameDataManager.GetOpreationData(key);
    }

    static void Tap(float x, float y)
    {
        Guide guide = UIRoot.Instance.m_Guide;
        // The guide mask must be visible. The click lands at an offset from the guide's world
        // position, so Tap(0, -100) hits 100 units below it.
        Assert.True(guide.m_MaskImage.gameObject.activeSelf);
        PointerEventData e = new PointerEventData(EventSystem.current);
        e.position = (Vector2)guide.transform.position + new Vector2(x, y);
        guide.m_MaskImage.GetComponent<GuideMask>().OnPointerClick(e);
        Run(0.2f);
    }

    static void Click(Component c)
    {
        ((IPointerClickHandler)c).OnPointerClick(new PointerEventData(EventSystem.current));
    }

    static ChapterLocks Locks(Image trigger)
    {
        return new ChapterLocks { m_Locks = new[] { new ChapterLock { m_Trigger = trigger } } };
    }

    static MissionBase Chapters()
    {
        // Edits the loaded Mission1 prefab in place, so the next Enter instantiates these
        // settings. The lock and the operation share the name LockA, which ties the operation's
        // value to the lock being opened.
        MissionBase m = Resources.Load<GameObject>("Mission1").GetComponent<MissionBase>();
        LockBase lk = Put<LockBase>(0, "Lock");
        lk.m_OpreationName = "LockA";
        lk.m_Triggers = new[] { Put<Image>(0, "Trigger") };
        OperationBase op = Put<OperationBase>(0, "Op");
        op.m_OpreationName = "LockA";
        m.m_Pops = new PopBase[] { lk, Put<PopAd>(0, "Pop") };
        m.m_Panels = new[] { Put<PanelBase>(0, "Panel") };
        m.m_ChapterLocks = new[] { Locks(Put<Image>(0, "C1")), Locks(Put<Image>(0, "C2")) };
        // Chapter 1 has no operations. Chapter 2 holds only the LockA operation.
        m.m_OperationDatas = new[] { new ChapterOperationDatas(), new ChapterOperationDatas { m_ChapterOperationDatas = new[] { op } } };
        return m;
    }

    [Fact]
    public void MissionFramework()
    {
        MissionBase m = Enter(Chapters);
        LockBase lk = (LockBase)m.m_Pops[0];
        PopBase pop = m.m_Pops[1];
        PanelBase panel = m.m_Panels[0];
        Assert.True(m.gameObject.activeSelf);
        // On entry the first chapter's lock trigger is off and the second chapter's is on.
        Assert.False(m.m_ChapterLocks[0].m_Locks[0].m_Trigger.raycastTarget);
        Assert.True(m.m_ChapterLocks[1].m_Locks[0].m_Trigger.raycastTarget);
        Assert.True(lk.m_Triggers[0].raycastTarget);

        lk.Btn_Open();
        pop.Btn_Open();
        pop.Btn_Close();
        // Closing the ad pop leaves the lock pop open.
        Assert.True(lk.gameObject.activeSelf);
        Assert.False(pop.gameObject.activeSelf);
        panel.Btn_Open();
        m.Btn_ClosePanel();
        Assert.False(panel.gameObject.activeSelf);
        panel.Btn_Open();
        ComponentSetChapter chapter = new GameObject("Next", typeof(ComponentSetChapter)).GetComponent<ComponentSetChapter>();
        chapter.m_ChapterIndex = 2;
        Click(chapter);
        ComponentSetTipIndex tip = new GameObject("Tip", typeof(ComponentSetTipIndex)).GetComponent<ComponentSetTipIndex>();
        tip.m_TipIndex = "3";
        Click(tip);
        lk.LockOpen();
        // Going back to start closes the open lock and panel.
        GameManager.Instance.BackToStart();
        Assert.False(lk.gameObject.activeSelf);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(2, GameDataManager.GetMissionData("Chapter"));
        Assert.Equal(3, GameDataManager.GetMissionData("TipIndex"));

        m = Enter(Chapters);
        // On re-entry the lock's trigger is off because LockA was opened, and chapter 2's trigger
        // is off now that Chapter is 2. The LockA operation reads 1.
        Assert.False(((LockBase)m.m_Pops[0]).m_Triggers[0].raycastTarget);
        Assert.False(m.m_ChapterLocks[1].m_Locks[0].m_Trigger.raycastTarget);
        Assert.Equal(1, m.m_OperationDatas[1].m_ChapterOperationDatas[0].m_Value);
        Assert.Empty(Errors);
    }

    [Fact]
    public void GoingOn()
    {
        Start(true);
        MissionBase m1 = Now;
        m1.Btn_GoToMission(1);
        // The loading overlay shows as soon as the jump starts and is gone after one second.
        Assert.True(UIRoot.Instance.m_LoadingImage.gameObject.activeSelf);
        Run(1);
        Assert.False(UIRoot.Instance.m_LoadingImage.gameObject.activeSelf);
        Assert.False(m1.gameObject.activeSelf);
        Assert.Equal(MissionName.Mission2, Now.m_MissionName);
        Assert.True(GameManager.Instance.IsMissionPass(MissionName.Mission1));
        Talk();
        // Walks from Mission3 up to Mission9, checking the current mission and LastMission after
        // each jump.
        for (int i = 2; i < 9; i++)
        {
            Now.Btn_GoToMission(i);
            Run(1);
            Talk();
            Assert.Equal((MissionName)i, Now.m_MissionName);
            Assert.Equal(i, GameDataManager.LastMission);
        }
        Assert.True(GameManager.Instance.IsMissionPass(MissionName.Mission8));
        Assert.Equal(new[] { "3", "4", "6", "10", "13" }, Chats);
        // Only these five GoMission keys are checked; the other indexes are not asserted.
        foreach (int i in new[] { 2, 3, 4, 5, 7 }) Assert.True(Saved("GoMission" + i));
        Assert.Empty(Errors);
    }

    static BeginGame M1Scene()
    {
        BeginGame b = Put<BeginGame>(0);
        // The Animators and the CarIsOver and AfterCarOver components are added here, with their
        // links copied from BeginGame. CarOver starts inactive so the scene begins in the driving
        // state.
        b.LoopDrive.AddComponent<Animator>();
        b.CarOver.AddComponent<Animator>();
        CarIsOver c = b.CarOver.AddComponent<CarIsOver>();
        c.LoopDrive = b.LoopDrive;
        c.CarOver = b.CarOver;
        c.AfterCarOver = b.AfterCarOver;
        b.CarOver.SetActive(false);
        AfterCarOver a = b.AfterCarOver.gameObject.AddComponent<AfterCarOver>();
        a.BtnInCar = b.BtnInCar;
        a.BtnTrunk = b.BtnTrunk;
        // The eyes and mask objects are renamed so that they carry these names in the loaded
        // mission.
        b.Eyes.name = "Eye";
        b.Mask.name = "FirstMask";
        return b;
    }

    [Fact]
    public void Mission1IntroAndTutorial()
    {
        BeginGame b = Enter(M1Scene);
        Window_Bag bag = Window<Window_Bag>(WindowName.Window_Bag);
        Assert.Equal(2, GameDataManager.Gold);
        Assert.False(bag.gameObject.activeSelf);
        Assert.Equal("LoopDrive", b.LoopDrive.GetComponent<Animator>().currentState);
        Run(4);
        Talk();
        Assert.Equal("CarTurnedOver", b.CarOver.GetComponent<Animator>().currentState);
        // The OnComplete message hides the turned-over car and enables AfterCarOver. EyesEnd then
        // shows the bag and hides the eyes.
        EngineHost.Send(b.CarOver, "OnComplete");
        Assert.False(b.CarOver.activeSelf);
        Assert.True(b.AfterCarOver.enabled);
        EngineHost.Send(b.AfterCarOver.gameObject, "EyesEnd");
        Assert.True(bag.gameObject.activeSelf);
        Assert.False(b.Eyes.activeSelf);
        Talk();
        // Each Tap must hit the spot the guide currently highlights; the offsets follow the order
        // of the guide steps.
        Tap(400, 240);
        Tap(0, -100);
        Talk();
        Tap(0, 0);
        Tap(390, 210);
        Talk();
        Tap(-280, 30);
        Tap(-20, -40);
        Assert.Equal(new[] { "1", "2", "50", "51", "52" }, Chats);
        Assert.True(Saved("guide06"));

        // quit during chat 52: the next entry resumes the tutorial
        b = Enter(M1Scene);
        // The bag is already visible on re-entry, so the tutorial resumes at the two taps that
        // follow the saved step.
        Assert.True(Window<Window_Bag>(WindowName.Window_Bag).gameObject.activeSelf);
        Tap(-280, 30);
        Tap(-20, -40);
        Talk();
        Tap(-500, -250);
        Assert.True(GameDataManager.GetSetttingData("HasGuide"));

        b = Enter(M1Scene);
        Assert.Equal(2, GameDataManager.Gold);
        Assert.True(Window<Window_Common>(WindowName.Window_Common).gameObject.activeSelf);
        // Once HasGuide is saved, a later entry shows no guide mask, the first mask no longer
        // blocks clicks, and the in-car button is clickable.
        Assert.False(UIRoot.Instance.m_Guide.m_MaskImage.gameObject.activeSelf);
        Assert.False(b.Mask.raycastTarget);
        Assert.True(b.BtnInCar.raycastTarget);
        Assert.Empty(Errors);
    }

    static M1BgBlink FenceScene()
    {
        // ToM2 starts unclickable so that the test can see the blink sequence enable it.
        M1BgBlink blink = Put<M1BgBlink>(0, "BtnBorad");
        blink.ToM2.raycastTarget = false;
        BreakM1FenceOperAnim fence = Put<BreakM1FenceOperAnim>(0, "Fence");
        fence.gameObject.AddComponent<Image>();
        fence.m_OpreationName = "BreakM1Fence";
        // A single alpha animation takes the fence to full transparency. That makes the fence
        // mission 1's only chapter operation, and there are no chapter locks.
        fence.m_AnimInfos1 = new[] { new AnimationInfo1 { m_AnimType1 = AnimType.Alpha, m_Trans = (RectTransform)fence.transform, m_Alpha = 0 } };
        MissionBase m = Resources.Load<GameObject>("Mission1").GetComponent<MissionBase>();
        m.m_OperationDatas = new[] { new ChapterOperationDatas { m_ChapterOperationDatas = new OperationBase[] { fence } } };
        m.m_ChapterLocks = new[] { new ChapterLocks { m_Locks = new ChapterLock[0] } };
        return blink;
    }

    [Fact]
    public void FenceBlinksToMission2()
    {
        M1BgBlink blink = Enter(FenceScene);
        Click(Now.transform.Find("Fence").GetComponent<BreakM1FenceOperAnim>());
        Run(1.1f);
        Assert.True(Saved("BreakM1Fence"));
        // Counts dips in the second background's alpha over 90 frames of 1/30 s, which is 3 s. A
        // dip is counted when alpha falls below 0.1 from the high state, and the low state holds
        // until alpha reaches 0.9. For example, 0.05 counts a dip, 0.5 stays low and 0.95 resets.
        int dips = 0;
        bool low = false;
        for (int i = 0; i < 90; i++)
        {
            Run(1 / 30f);
            float a = blink.m_ImageBg2.color.a;
            dips += !low && a < 0.1f ? 1 : 0;
            low = a < 0.1f || (low && a < 0.9f);
        }
        Assert.Equal(3, dips);
        Assert.False(blink.ToM2.raycastTarget);
        // ToM2 becomes clickable only after a further 1.5 s, once the blinking has finished.
        Run(1.5f);
        Assert.True(blink.ToM2.raycastTarget);
        Assert.Equal(new[] { "28" }, Chats);
        Assert.Empty(Errors);

        blink = Enter(FenceScene);
        // With BreakM1Fence saved, re-entering shows both the fence and the first background fully
        // transparent after 4 s.
        Run(4);
        Assert.Equal(0f, Now.transform.Find("Fence").GetComponent<Image>().color.a);
        Assert.Equal(0f, blink.m_ImageBg1.color.a);
        Assert.Empty(Errors);
    }

    [Fact]
    public void M2GhostAndChat5()
    {
        Start(true);
        GoToM4Chat g = Put<GoToM4Chat>(1);
        g.Ghost.AddComponent<Animator>();
        g.Ghost.SetActive(false);
        g.ToM4.raycastTarget = false;
        g = Go(1, g);
        Talk();
        // PlayGhost does nothing until WoodenBridge is saved. After that it plays the Ghost state
        // and switches the background music.
        g.PlayGhost();
        Assert.False(g.Ghost.activeSelf);
        Done("WoodenBridge");
        g.PlayGhost();
        Assert.Equal("Ghost", g.Ghost.GetComponent<Animator>().currentState);
        Assert.Equal("ghostAppearBgm", SoundManager.Instance.m_ASBGM.clip.name);
        // The first call makes ToM4 clickable. The call after the chat saves AlreadyChat5.
        g.GoM4Chat();
        Assert.True(g.ToM4.raycastTarget);
        Talk();
        g.GoM4Chat();
        Assert.True(Saved("AlreadyChat5"));
        Assert.Equal(new[] { "3", "5" }, Chats);
        Assert.Empty(Errors);
    }

    [Fact]
    public void M3PhoneEngineAndRiver()
    {
        Start(true);
        GetPhone phone = Put<GetPhone>(2);
        phone.gameObject.AddComponent<Image>();
        OnsetAnim onset = Put<OnsetAnim>(2);
        onset.RotateRope.AddComponent<UIImageAnimation>();
        onset.RotateGear.AddComponent<UIImageAnimation>();
        onset.PutM3Rocker.raycastTarget = false;
        ToM4Ray ray = Put<ToM4Ray>(2);
        ray.ToM4.raycastTarget = false;
        Put<M3ShowTop>(2);
        M3RiverSound river = Put<M3RiverSound>(2);
        // Putboard is saved and the pipe is put in the bag before the jump, so entering Mission3
        // enables ToM4 and saves GetM3WaterPipe.
        Done("Putboard");
        Window<Window_Bag>(WindowName.Window_Bag).GetItem(GameDataManager.GetItemInfo("M3WaterPipe"));
        phone = Go(2, phone);
        onset = Live(onset);
        Talk();
        Assert.True(Live(ray).ToM4.raycastTarget);
        Assert.True(Saved("GetM3WaterPipe"));

        phone.FirstGetPhone();
        phone.PlayChat7();
        Talk();
        Run(0.5f);
        Assert.True(phone.GetComponent<Image>().raycastTarget);
        Done("GetM3Phone");
        phone.GetM3PhoneChat();
        Talk();

        Done("Oilleft");
        // The rocker spot becomes clickable only after both Oilleft and Oilright are saved and
        // UseOil has run again.
        onset.UseOil();
        Assert.False(onset.PutM3Rocker.raycastTarget);
        Done("Oilright");
        onset.UseOil();
        Assert.True(onset.PutM3Rocker.raycastTarget);
        onset.UseRocker();
        Talk();
        // Five seconds after the rocker chat, the engine panel is closed and the falling stone has
        // played once.
        Run(5);
        Assert.False(onset.panelEngine.activeSelf);
        Assert.Equal(1, onset.DownStone.playCount);

        Live(river).PlayRiverMusic();
        Assert.True(SoundManager.Instance.m_ASEffect.loop);
        Assert.Equal("river", SoundManager.Instance.m_ASEffect.clip.name);
        Assert.Equal(new[] { "4", "7", "24", "27" }, Chats);
        Assert.Empty(Errors);
    }

    [Fact]
    public void M4StoneAndChats()
    {
        Start(true);
        M4ShopTop top = Put<M4ShopTop>(3);
        // With UseM3Rocker saved, Mission4 opens with the stone already at its fallen position and
        // the engine button disabled.
        Done("UseM3Rocker");
        top = Go(3, top);
        Talk();
        Assert.Equal(new Vector3(-442, 13, 0), top.DownStone.localPosition);
        Assert.False(top.BtnEngine.raycastTarget);
        top.M4FirstOpenDoor();
        Talk();
        // The second door call adds no chat, so 29 appears only once in the list.
        top.M4FirstOpenDoor();
        top.M4FirstOpenWell();
        Talk();
        Assert.Equal(new[] { "6", "29", "31" }, Chats);
        Assert.Empty(Errors);
    }

    [Fact]
    public void M5Chats()
    {
        Start(true);
        M5ShowTop top = Go(4, Put<M5ShowTop>(4));
        Talk();
        top.M5FirstOpenCoffin();
        Talk();
        top.M5FirstGetNeck();
        Talk();
        // The first call, made before SetM5TaiJi is saved, adds no chat. The call after the chat
        // also adds none, which leaves a single 45.
        top.M5Chat45();
        Done("SetM5TaiJi");
        top.M5Chat45();
        Run(10.2f);
        Talk();
        top.M5Chat45();
        Run(10.2f);
        Assert.Equal(new[] { "10", "34", "35", "45" }, Chats);
        Assert.Empty(Errors);
    }

    [Fact]
    public void M6GhostAndBridge()
    {
        Start(true);
        M6Chat chat = Put<M6Chat>(5);
        chat.BlackMask.enabled = false;
        BridgeAnim bridge = Put<BridgeAnim>(5);
        bridge.Panel.SetActive(false);
        chat = Go(5, chat);
        Talk();
        // Entering Mission6 turns on the black mask. The OnComplete message turns it off and saves
        // GhostHasPlay.
        Assert.True(chat.BlackMask.enabled);
        EngineHost.Send(chat.gameObject, "OnComplete");
        Assert.False(chat.BlackMask.enabled);
        Assert.True(Saved("GhostHasPlay"));
        chat.M6FirstMap();
        Talk();
        Done("FallenWood");
        chat.FallenWood();
        Talk();

        bridge = Live(bridge);
        bridge.PlayBridgeAnim();
        Assert.True(bridge.Panel.activeSelf);
        Assert.Equal(1, bridge.shake.playCount);
        // The broken-bridge key is saved 4.2 s after the animation starts. The chat that follows,
        // plus one more second, moves the game on to Mission7.
        Run(4.2f);
        Assert.True(Saved("BrokenBridage"));
        Talk();
        Run(1);
        Assert.Equal(MissionName.Mission7, Now.m_MissionName);
        Assert.True(GameManager.Instance.IsMissionPass(MissionName.Mission6));
        Assert.Equal(new[] { "11", "36", "37", "12", "13" }, Chats);
        Assert.Empty(Errors);
    }

    [Fact]
    public void M7StoneAndShoes()
    {
        Start(true);
        Image stone = Put<Image>(6, "BrokenStone");
        // The stone starts transparent in the prefab. With Ignite saved, entering Mission7 makes
        // it opaque.
        stone.color = Color.clear;
        Put<M7ShowTop>(6);
        M7ShoesSound shoes = Put<M7ShoesSound>(6);
        shoes.gameObject.SetActive(false);
        Done("Ignite");
        Go(6, stone);
        Talk();
        Assert.Equal(1f, Live(stone).color.a);
        shoes = Live(shoes);
        // Activating the shoes starts the looping jump effect, and deactivating them ends the
        // loop.
        shoes.gameObject.SetActive(true);
        Assert.True(SoundManager.Instance.m_ASEffect.loop);
        Assert.Equal("jump", SoundManager.Instance.m_ASEffect.clip.name);
        shoes.gameObject.SetActive(false);
        Assert.False(SoundManager.Instance.m_ASEffect.loop);
        Assert.Empty(Errors);
    }

    [Fact]
    public void M8TaijiToM9()
    {
        Start(true);
        AllGameComplete all = Put<AllGameComplete>(7);
        all.yin.AddComponent<DOTweenAnimation>();
        all.yang.AddComponent<DOTweenAnimation>();
        all.toM9.raycastTarget = false;
        SetColor color = Put<SetColor>(7);
        all = Go(7, all);
        Assert.Equal(0.1f, Live(color).yin.alphaHitTestMinimumThreshold);
        // Seven saved lock games are not enough to start the rotation; it plays only once
        // LockGame8 is also saved.
        for (int i = 1; i < 8; i++) Done("LockGame" + i);
        all.allGameComplete();
        Assert.Equal(0, all.rotate.playCount);
        Done("LockGame8");
        all.allGameComplete();
        Assert.Equal(1, all.rotate.playCount);
        // CompleteRotate saves LockToM9 and plays the yang tween. The two move messages plus a 4.2
        // s wait then make toM9 clickable.
        EngineHost.Send(all.gameObject, "CompleteRotate");
        Assert.True(Saved("LockToM9"));
        Assert.Equal(1, all.yang.GetComponent<DOTweenAnimation>().playCount);
        EngineHost.Send(all.gameObject, "CompleteMoveYin");
        EngineHost.Send(all.gameObject, "CompleteMoveYang");
        Run(4.2f);
        Assert.True(all.toM9.raycastTarget);
        Assert.Equal(new[] { "47" }, Chats);
        Assert.Empty(Errors);
    }

    [Fact]
    public void M9LanternsAndInterlude()
    {
        Start(true);
        M9FirstSound first = Put<M9FirstSound>(8);
        first.btnChat42.raycastTarget = false;
        InterludeAnim interlude = Put<InterludeAnim>(8);
        first = Go(8, first);
        // GoMission9 is saved by 2.2 s after entry. After the chat, the begin mask no longer
        // blocks clicks and the chat-42 button is clickable.
        Run(2.2f);
        Assert.True(Saved("GoMission9"));
        Talk();
        Assert.True(first.btnChat42.raycastTarget);
        Assert.False(first.BeginMask.raycastTarget);
        Done("LightRed");
        first.BtnLight();
        Talk();
        Done("LightYellow");
        first.BtnLight();
        // LightTwoLantern is saved only after both LightRed and LightYellow are saved and BtnLight
        // has run again.
        Assert.True(Saved("LightTwoLantern"));
        first.BtnToPast();
        Talk();
        first.BtnToFuture();
        Talk();
        first.GetM9Black();
        Talk();
        Assert.Equal(new[] { "14", "39", "40", "41", "48" }, Chats);

        interlude = Live(interlude);
        interlude.PlayAnim();
        Assert.True(interlude.blackMask.gameObject.activeSelf);
        // The interlude's black mask shows at once and is hidden again after 2.2 s.
        Run(2.2f);
        Assert.False(interlude.blackMask.gameObject.activeSelf);
        Assert.Empty(Errors);
    }

    [Fact]
    public void Ending()
    {
        Start(true);
        Dialogue d = Put<Dialogue>(8);
        d.DoBlack.AddComponent<Image>().color = Color.clear;
        d.DoBlack.AddComponent<DOTweenAnimation>();
        d.DriveCar.SetActive(false);
        d = Go(8, d);
        d.FirstClickHeroine();
        Talk();
        // This GameEnd call happens before Rouse is saved. The second call, made after
        // HasGiveWater, is the one that hides the bag, shows the car and plays the fade once.
        d.GameEnd();
        Talk();
        Done("Rouse");
        d.HasGiveWater();
        Talk();
        d.GameEnd();
        Talk();
        Assert.False(Window<Window_Bag>(WindowName.Window_Bag).gameObject.activeSelf);
        Assert.True(d.DriveCar.activeSelf);
        Assert.Equal(1, d.DoBlack.GetComponent<DOTweenAnimation>().playCount);
        Assert.True(Saved("GameOver"));
        EngineHost.Send(d.gameObject, "OnComplete");
        Talk();
        Run(1.2f);
        Talk();
        // The final text is not shown yet at this point. It appears after another 2.2 s, together
        // with a clickable back button and the M9OutDoor key.
        Assert.NotEqual(LanguageManager.Instance.GetText("2051"), d.m_Text.text);
        Run(2.2f);
        Assert.Equal(LanguageManager.Instance.GetText("2051"), d.m_Text.text);
        Assert.True(d.BackStart.raycastTarget);
        Assert.True(Saved("M9OutDoor"));
        Assert.Equal(new[] { "16", "17", "15", "18", "20", "49" }, Chats);

        d.BtnBackStart();
        Window_Start start = Window<Window_Start>(WindowName.Window_Start);
        Assert.True(start.gameObject.activeSelf);
        // After going back to start, no active mission remains. Opening the mission panel then
        // shows the game-over panel.
        Assert.False(Now != null && Now.gameObject.activeSelf);
        start.Btn_OpenMissionPanel();
        Assert.True(start.PanelGameOver.activeSelf);
        Assert.Empty(Errors);
    }
}
