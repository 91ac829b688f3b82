/*
 * Runs each kind of lock through one full play cycle against the running game. A lock component is
 * built under the current mission and opened as a pop. With an item in the bag, a wrong attempt is
 * made and then the right one, and the saved state is checked after a relaunch. Make and the
 * per-test build lambdas fill in the lock's fields. Open starts the mission when none is current,
 * then calls Init and OpenPop. Play calls Launch, Open, wrong, right and Restart in that order.
 * Take, Put, Drag and Top feed bag items, clicks and drags, and check the top banner. All state is
 * shared through the game's singletons and the inherited Errors list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Launch, Run, Window and Errors come from GameTest, since no member of this class declares them.
/// Each Fact begins with its own Launch, either directly or through Play.
/// </summary>
public class LockTests : GameTest
{
    /// <summary>
    /// A lock of the started mission as a pop: its triggers, tip 7, M3Match deleted on open, closes when solved
    /// </summary>
    static T Make<T>(string op, int triggers) where T : LockBase
    {
        // Parenting with worldPositionStays false keeps the built local layout. This needs a
        // current mission, so Make may only run inside Open's build call, after Open has made sure
        // m_MissionNow is set.
        GameObject go = Boot.Build(op, typeof(T));
        go.transform.SetParent(MissionManager.Instance.m_MissionNow.transform, false);
        T l = go.GetComponent<T>();
        l.m_OpreationName = op;
        // The trigger count may be 0 for locks that are driven by other parts, as in the maze,
        // Hanoi and rocker tests.
        l.m_Triggers = Parts<Image>(l, triggers);
        // Play checks these three settings after solving: TipIndex becomes 7, M3Match is gone from
        // the bag, and the lock object is inactive.
        l.m_TipIndex = 7;
        l.m_DeleteItemNames = new[] { "M3Match" };
        l.m_CompleteClose = true;
        return l;
    }

    static T[] Parts<T>(Component parent, int count, params Type[] also) where T : Component
    {
        // Creates count child objects named after T plus their index, for example Image0 and
        // Image1. The components in `also` exist before T is added, so HanoiTowerPart and
        // RockerPart find an Image on their object.
        T[] parts = new T[count];
        for (int i = 0; i < count; i++)
        {
            GameObject go = new GameObject(typeof(T).Name + i, also);
            go.transform.SetParent(parent.transform, false);
            parts[i] = go.AddComponent<T>();
        }
        return parts;
    }

    static RectTransform[] Rects(Image[] images)
    {
        // Keeps the order of the images, so m_ContentTrans[i] and m_MoveTrans[i] are the transform
        // of trigger i itself.
        return Array.ConvertAll(images, i => i.rectTransform);
    }

    static Sprite[] Sprites(int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            // Loads LockSprite0 up to LockSprite(count-1). Resources.Load returns null for a name
            // it cannot find.
            sprites[i] = Resources.Load<Sprite>("LockSprite" + i);
        }
        return sprites;
    }

    static Window_Bag Bag
    {
        // Calls Window on every access instead of caching the result, so no window reference is
        // held across a Restart.
        get { return Window<Window_Bag>(WindowName.Window_Bag); }
    }

    static void Take(params string[] items)
    {
        foreach (string item in items)
        {
            // Each item's info is added in turn, and Run(0.1f) is called once for the whole batch.
            Bag.GetItem(GameDataManager.GetItemInfo(item));
        }
        Run(0.1f);
    }

    /// <summary>
    /// Clicks the bag item (selects it), then the slot
    /// </summary>
    static void Put(LockBase l, string item, int slot)
    {
        BagItem b;
        // The test stops here if the bag lacks the item. Selecting the bag item before clicking
        // the slot is what makes Btn_TriggerClick use that item.
        Assert.True(Bag.GetItem(item, out b));
        b.OnPointerClick(new PointerEventData(EventSystem.current));
        l.Btn_TriggerClick(slot);
    }

    static void Drag(DragBase d, float x, float y)
    {
        PointerEventData e = new PointerEventData(EventSystem.current);
        // The whole offset goes in a single OnDrag between begin and end; OnBeginDrag still sees a
        // zero delta. For example, Drag(parts[1], 600, 0) moves the part 600 units along x in one
        // step.
        d.OnBeginDrag(e);
        e.delta = new Vector2(x, y);
        d.OnDrag(e);
        d.OnEndDrag(e);
        Run(0.1f);
    }

    static void Top(string textId)
    {
        // Requires the banner to be visible and to show the localized text for textId, not the raw
        // id.
        Assert.True(UIRoot.Instance.m_TopImage.gameObject.activeSelf);
        Assert.Equal(LanguageManager.Instance.GetText(textId), UIRoot.Instance.m_TopText.text);
    }

    void Restart()
    {
        // Errors from the current run are checked before Launch. A logged error is therefore
        // reported against the run that produced it.
        Assert.Empty(Errors);
        Launch();
    }

    /// <summary>
    /// Builds the lock in the mission (started from the start screen after a restart), Inits it as MissionBase does
    /// and opens it
    /// </summary>
    T Open<T>(Func<T> build) where T : LockBase
    {
        // After Launch or Restart no mission is current, so the start screen button starts one.
        // Later calls in the same run reuse the open mission.
        if (MissionManager.Instance.m_MissionNow == null)
        {
            Window<Window_Start>(WindowName.Window_Start).Btn_MissionClick();
        }
        T l = build();
        // Init receives an empty argument array.
        l.Init(new string[0]);
        MissionManager.Instance.OpenPop(l);
        Run(0.1f);
        return l;
    }

    /// <summary>
    /// New game: a wrong try leaves it shut, the right one opens it (saved, tip, bag, closed, skip hidden),
    /// a restart shows it solved; returns the reloaded lock
    /// </summary>
    T Play<T>(Func<T> build, Action<T> wrong, Action<T> right, bool restartAfterWrong = false) where T : LockBase
    {
        Launch();
        T l = Open(build);
        Take("M3Match");
        wrong(l);
        // The 1.5 s wait lets delayed checks run, so a late unlock would still show up in the
        // assertions below.
        Run(1.5f);
        Assert.False(l.m_LockOpend || GameDataManager.GetOpreationData(l.m_OpreationName));
        Assert.True(l.gameObject.activeSelf);
        // Locks that save partial progress pass true. The right step then runs on a lock rebuilt
        // from saved data, which proves that the partial state survives a relaunch.
        if (restartAfterWrong)
        {
            Restart();
            l = Open(build);
        }
        right(l);
        Run(6);
        Assert.True(l.m_LockOpend && GameDataManager.GetOpreationData(l.m_OpreationName));
        // The default here is 1, so reading 7 shows that the lock wrote its own m_TipIndex.
        Assert.Equal(7, GameDataManager.GetMissionData("TipIndex", 1));
        Assert.DoesNotContain("M3Match", GameDataManager.m_BagData);
        Assert.False(l.gameObject.activeSelf);
        Assert.False(Window<Window_Common>(WindowName.Window_Common).m_SkipImage.enabled);
        Restart();
        // Rebuilding after the relaunch must give a lock already opened from saved data, with none
        // of its triggers clickable.
        l = Open(build);
        Assert.True(l.m_LockOpend);
        Assert.All(l.m_Triggers, t => Assert.False(t.raycastTarget));
        Assert.Empty(Errors);
        return l;
    }

    [Fact]
    public void DigitLock()
    {
        LockTextBase l = Play(() =>
        {
            LockTextBase t = Make<LockTextBase>("LockDigits", 2);
            t.m_Texts = Parts<Text>(t, 2);
            t.m_Key = new[] { 1, 2 };
            t.m_MaxKey = 3;
            return t;
        }, t =>
        {
            // With m_MaxKey 3 the digit wraps around. Four clicks end on 1 (1, 2, 0, 1), which
            // matches key[0]. Trigger 1 gets a single click, reaching 1 against a key of 2, so the
            // lock stays shut. The right step adds one more click, reaching 2.
            for (int i = 0; i < 4; i++)
            {
                t.Btn_TriggerClick(0);
            }
            t.Btn_TriggerClick(1);
            Assert.Equal("1", t.m_Texts[0].text);
        }, t => t.Btn_TriggerClick(1));
        Assert.Equal("2", l.m_Texts[1].text);
    }

    [Fact]
    public void SlidingDigitLocks()
    {
        LockSliderText l = Play(() =>
        {
            LockSliderText t = Make<LockSliderText>("LockSlider", 2);
            t.m_ContentTrans = Rects(t.m_Triggers);
            t.m_Key = new[] { 1, 2 };
            t.m_ItemSpace = 50;
            return t;
        }, t => { t.Btn_TriggerClick(0); t.Btn_TriggerClick(1); }, t => t.Btn_TriggerClick(1));
        Assert.Equal(100, l.m_ContentTrans[1].anchoredPosition.y);
        LockSilderSound s = Play(() =>
        {
            LockSilderSound t = Make<LockSilderSound>("LockSliderSound", 2);
            t.m_ContentTrans = Rects(t.m_Triggers);
            t.m_Key = new[] { 1, 2 };
            t.m_ItemSpace = 50;
            return t;
        }, t =>
        {
            Assert.True(AdManager.Instance.m_BottomBannerShown);
            t.Btn_TriggerClick(0);
            t.Btn_TriggerClick(1);
        }, t =>
        {
            t.Btn_TriggerClick(1);
            Run(1);
            Assert.False(AdManager.Instance.m_BottomBannerShown);
        });
        Assert.Equal(100, s.m_ContentTrans[1].anchoredPosition.y);
    }

    [Fact]
    public void SpriteLocks()
    {
        Sprite[] sprites = Sprites(3);
        LockSpriteBase l = Play(() =>
        {
            LockSpriteBase t = Make<LockSpriteBase>("LockSprite", 2);
            t.m_Sprites = sprites;
            t.m_Key = new[] { 2, 1 };
            return t;
        }, t => { t.Btn_TriggerClick(0); t.Btn_TriggerClick(1); }, t => t.Btn_TriggerClick(0));
        Assert.Same(sprites[2], l.m_Triggers[0].sprite);
        // Solving this lock also leaves the GearGame operation saved.
        Assert.True(GameDataManager.GetOpreationData("GearGame"));
        LockSelfSpriteBase s = Play(() =>
        {
            LockSelfSpriteBase t = Make<LockSelfSpriteBase>("LockSelfSprite", 2);
            t.m_SelfSprites = new[] { new SelfSprite { m_Sprites = Sprites(2) }, new SelfSprite { m_Sprites = sprites } };
            // m_MyKey sets the starting values, so trigger 0 starts on sprite 1 of its own
            // two-sprite set. The wrong click moves trigger 1 from 0 to 1. The right click wraps
            // trigger 0 from 1 back to 0, matching key {0, 1}.
            t.m_MyKey = new[] { 1, 0 };
            t.m_Key = new[] { 0, 1 };
            return t;
        }, t =>
        {
            Assert.Same(t.m_SelfSprites[0].m_Sprites[1], t.m_Triggers[0].sprite);
            t.Btn_TriggerClick(1);
        }, t => t.Btn_TriggerClick(0));
        Assert.Same(sprites[1], s.m_Triggers[1].sprite);
    }

    [Fact]
    public void RotateLocks()
    {
        LockRotateBase l = Play(() =>
        {
            LockRotateBase t = Make<LockRotateBase>("LockRotate", 2);
            t.m_MaxKey = 4;
            t.m_Key = new[] { 1, 2 };
            return t;
        }, t => { t.Btn_TriggerClick(0); t.Btn_TriggerClick(1); }, t => t.Btn_TriggerClick(1));
        Assert.Equal(180, l.m_Triggers[1].rectTransform.localEulerAngles.z, 1);
        M5Rotate m = Play(() =>
        {
            M5Rotate t = Make<M5Rotate>("M5Rotate", 2);
            t.m_MaxKey = 4;
            t.m_Key = new[] { 1, 2 };
            t.LightImage = Parts<Image>(t, 8);
            Array.ForEach(t.LightImage, i => i.InVisiable());
            return t;
        }, t => { t.Btn_TriggerClick(0); t.Btn_TriggerClick(1); }, t =>
        {
            t.Btn_TriggerClick(1);
            // After 0.7 s the lock has not opened yet, but trigger 1 is already unclickable and
            // the first light is fully opaque. The opening happens later, inside Play's 6 s wait.
            Run(0.7f);
            Assert.False(t.m_LockOpend);
            Assert.False(t.m_Triggers[1].raycastTarget);
            Assert.Equal(1, t.LightImage[0].color.a);
        });
        Assert.Equal(180, m.m_Triggers[1].rectTransform.localEulerAngles.z, 1);
    }

    [Fact]
    public void MoveLock()
    {
        Vector2 start = Vector2.zero;
        LockMoveBase l = Play(() =>
        {
            LockMoveBase t = Make<LockMoveBase>("LockMove", 2);
            t.m_MoveTrans = Rects(t.m_Triggers);
            t.m_MaxKey = 3;
            t.m_Key = new[] { 2, 1 };
            t.m_Distance = new Vector2(0, -40);
            return t;
        }, t =>
        {
            // With m_MaxKey 3, three clicks wrap trigger 0 from 0 back to 0, so it returns to its
            // start position. Trigger 1 moves to 1, which matches key[1] on its own.
            for (int i = 0; i < 3; i++)
            {
                t.Btn_TriggerClick(0);
            }
            t.Btn_TriggerClick(1);
            Run(0.5f);
            Assert.Equal(start, t.m_MoveTrans[0].anchoredPosition);
        }, t => { t.Btn_TriggerClick(0); t.Btn_TriggerClick(0); });
        // Two clicks times m_Distance (0, -40) give (0, -80).
        Assert.Equal(new Vector2(0, -80), l.m_MoveTrans[0].anchoredPosition);
    }

    [Fact]
    public void SelectLock()
    {
        LockSelectBase l = Play(() =>
        {
            LockSelectBase t = Make<LockSelectBase>("LockSelect", 3);
            t.m_Key = new List<int> { 0, 2 };
            return t;
        }, t => { t.Btn_TriggerClick(0); t.Btn_TriggerClick(1); }, t => { t.Btn_TriggerClick(1); t.Btn_TriggerClick(2); });
        Assert.All(l.m_Triggers, t => Assert.Equal(Color.grey, t.color));
    }

    [Fact]
    public void MazeLock()
    {
        LockMazeBase l = Play(() =>
        {
            LockMazeBase t = Make<LockMazeBase>("LockMaze", 0);
            // The Button is added only so that the test can invoke onClick on the set trigger.
            t.m_SetTrigger.gameObject.AddComponent<Button>();
            t.m_ItemImage.InVisiable();
            // The maze is three cells in one row (m_ColDount 3), each with four move flags. Cell 0
            // allows only direction 3, and each direction-3 move shifts the item by +100 in x,
            // following m_OffsetDis. The finish is cell 2.
            t.m_MazeInfos = new[]
            {
                new MazePointInfo { m_CanMove = new[] { false, false, false, true } },
                new MazePointInfo { m_CanMove = new[] { false, false, true, true } },
                new MazePointInfo { m_CanMove = new[] { false, false, true, false } },
            };
            t.m_ColDount = 3;
            t.m_FinishIndex = 2;
            t.m_OffsetDis = new Vector2(100, 100);
            t.m_NeedToSet = true;
            t.m_SetItemName = "M3WaterPipe";
            t.m_SetFloatingTextId = "2002";
            return t;
        }, t =>
        {
            // Clicking the set trigger with nothing selected shows banner 2002 and leaves the item
            // image transparent.
            t.m_SetTrigger.GetComponent<Button>().onClick.Invoke();
            Top("2002");
            Assert.Equal(0, t.m_ItemImage.color.a);
            Take("M3WaterPipe");
            // Direction 0 is not allowed from cell 0, so nothing happens. Direction 3 then moves
            // to cell 1 at (100, 0), and that position is saved across the restart.
            t.Btn_TriggerClick(0);
            t.Btn_TriggerClick(3);
        }, t =>
        {
            Assert.Equal(new Vector2(100, 0), t.m_ItemImage.rectTransform.anchoredPosition);
            BagItem b;
            Bag.GetItem("M3WaterPipe", out b);
            b.OnPointerClick(new PointerEventData(EventSystem.current));
            // Placing the selected pipe consumes it and saves LockMazeSetItem. Only after that
            // does the last move to cell 2 at (200, 0) complete the lock.
            t.m_SetTrigger.GetComponent<Button>().onClick.Invoke();
            Assert.DoesNotContain("M3WaterPipe", GameDataManager.m_BagData);
            Assert.True(GameDataManager.GetOpreationData("LockMazeSetItem"));
            t.Btn_TriggerClick(3);
        }, true);
        Assert.Equal(new Vector2(200, 0), l.m_ItemImage.rectTransform.anchoredPosition);
        Assert.Equal(1, l.m_ItemImage.color.a);
    }

    [Fact]
    public void HanoiTowerLock()
    {
        HanoiTowerPart[] parts = null;
        LockHanoiTowerBase l = Play(() =>
        {
            LockHanoiTowerBase t = Make<LockHanoiTowerBase>("LockHanoi", 0);
            RectTransform[] poles = Rects(Parts<Image>(t, 3));
            t.m_Infos = new LockHaoiTowerInfo[3];
            for (int i = 0; i < 3; i++)
            {
                // The poles stand at x -300, 0 and 300, so a drag of 300 in x moves a part by one
                // pole.
                poles[i].anchoredPosition = new Vector2(300 * i - 300, 0);
                poles[i].sizeDelta = new Vector2(200, 400);
                t.m_Infos[i] = new LockHaoiTowerInfo { m_Key = new int[0], m_MyKey = new List<HanoiTowerPart>(), m_VerticalLayout = poles[i] };
            }
            // Only pole 2 has a key, {0, 1}. Poles 0 and 1 have empty keys.
            t.m_Infos[2].m_Key = new[] { 0, 1 };
            parts = t.m_Parts = Parts<HanoiTowerPart>(poles[0], 2, typeof(Image));
            for (int i = 0; i < 2; i++)
            {
                parts[i].m_Lock = t;
                parts[i].m_Key = i;
                // At the start only parts[1] can be dragged. The wrong step checks that parts[0]
                // becomes draggable once parts[1] has left pole 0.
                parts[i].GetComponent<Image>().raycastTarget = i == 1;
                t.m_Infos[0].m_MyKey.Add(parts[i]);
            }
            return t;
        }, t =>
        {
            // A 1000 drag from pole 0 passes every pole, so the part stays on pole 0. The 600 drag
            // that follows lands it on pole 2.
            Drag(parts[1], 1000, 0);
            Assert.Same(t.m_Infos[0].m_VerticalLayout, parts[1].transform.parent);
            Drag(parts[1], 600, 0);
            Assert.Same(t.m_Infos[2].m_VerticalLayout, parts[1].transform.parent);
            Assert.True(parts[0].GetComponent<Image>().raycastTarget);
        }, t =>
        {
            // parts[1] goes from pole 2 back to pole 1. parts[0] then moves to pole 2, and the
            // lock stays shut until parts[1] joins it there.
            Drag(parts[1], -300, 0);
            Drag(parts[0], 600, 0);
            Assert.False(t.m_LockOpend);
            Drag(parts[1], 300, 0);
        });
        Assert.Same(l.m_Infos[2].m_VerticalLayout, parts[0].transform.parent);
        // After solving, parts[1] is the first child of pole 2, and it can no longer be dragged.
        Assert.Same(parts[1].transform, l.m_Infos[2].m_VerticalLayout.GetChild(0));
        Assert.False(parts[1].GetComponent<Image>().raycastTarget);
    }

    [Fact]
    public void RockerLock()
    {
        LockRockerBase l = Play(() =>
        {
            LockRockerBase t = Make<LockRockerBase>("LockRocker", 0);
            t.m_Rocker = Parts<RockerPart>(t, 1, typeof(Image))[0];
            t.m_Rocker.m_Lock = t;
            t.m_Rocker.m_ColCount = 4;
            t.m_Key = "62";
            return t;
        }, t =>
        {
            // A -300 drag in x leaves the rocker at (-100, 0). The 0, -300 drag that follows
            // brings it back to zero.
            Drag(t.m_Rocker, -300, 0);
            Assert.Equal(new Vector2(-100, 0), t.m_Rocker.m_trans.anchoredPosition);
            Drag(t.m_Rocker, 0, -300);
            Assert.Equal(Vector2.zero, t.m_Rocker.m_trans.anchoredPosition);
        }, t => { Drag(t.m_Rocker, 300, 0); Drag(t.m_Rocker, 0, 300); });
        Assert.False(l.m_Rocker.GetComponent<Image>().raycastTarget);
    }

    /// <summary>
    /// The second item put in the first slot is taken, saved and taken back (saved empty)
    /// </summary>
    static void PutBack(LockBase t, params string[] items)
    {
        Take(items);
        Put(t, items[1], 0);
        // The default -1 means an empty slot. A value of 1 records that item index 1 sits in slot
        // 0.
        Assert.Equal(1, GameDataManager.GetMissionData(t.m_OpreationName + "Set0", -1));
        Assert.DoesNotContain(items[1], GameDataManager.m_BagData);
        // Clicking a filled slot gives its item back. The slot's saved value returns to -1 and the
        // item is back in the bag.
        t.Btn_TriggerClick(0);
        Assert.Equal(-1, GameDataManager.GetMissionData(t.m_OpreationName + "Set0", -1));
        Assert.Contains(items[1], GameDataManager.m_BagData);
    }

    static void PutAll(LockBase t, params string[] items)
    {
        // Puts item i into slot i, so the items must already be in the bag and be listed in slot
        // order.
        for (int i = 0; i < items.Length; i++)
        {
            Put(t, items[i], i);
        }
    }

    [Fact]
    public void PlaceItemLocks()
    {
        string[] props = { "M9Prop1", "M9Prop2" };
        Play(() =>
        {
            LockSetItemBase t = Make<LockSetItemBase>("LockSetItem", 2);
            t.OpenDoor = null;
            t.m_ItemNames = props;
            t.m_ItemSprites = Sprites(2);
            t.m_CanGet = true;
            return t;
        }, t => PutBack(t, props), t => PutAll(t, props), true);
        Play(() =>
        {
            M9SetItem t = Make<M9SetItem>("M9SetItem", 2);
            t.OpenDoor = null;
            t.m_ItemNames = props;
            t.m_ItemSprites = Sprites(2);
            t.m_CanGet = true;
            t.m_FailedTopTextId = "2005";
            return t;
        }, t =>
        {
            // Clicking slot 1 with no item selected shows banner 2005.
            t.Btn_TriggerClick(1);
            Top("2005");
            PutBack(t, props);
        }, t => PutAll(t, props), true);
        string[] badges = { "M1GreenBadge", "M1PurpleBadge", "M2BlueBadge", "M3RedBadge" };
        Play(() =>
        {
            LockSetItemAnim t = Make<LockSetItemAnim>("LockSetItemAnim", 4);
            t.m_ItemNames = badges;
            t.m_ItemSprites = Sprites(4);
            t.m_CanGet = true;
            t.imagesAnim = Parts<Image>(t, 4);
            t.imagesHide = Parts<Image>(t, 3);
            t.imagesVis = new Image[0];
            return t;
        }, t => PutBack(t, badges), t =>
        {
            PutAll(t, badges);
            Run(4.5f);
            // After the 4.5 s wait the fourth animated image has turned to 270 degrees, and the
            // chat window is open.
            Assert.Equal(270, t.imagesAnim[3].rectTransform.localEulerAngles.z, 1);
            Assert.True(Window_Chat.GetWindow().gameObject.activeSelf);
        }, true);
    }

    [Fact]
    public void PlaceItemLockOwnSlots()
    {
        Play(() =>
        {
            LockSetItemSound t = Make<LockSetItemSound>("LockSetItemSound", 2);
            t.m_ItemNames = new[] { "M7Yin", "M7Yang" };
            t.m_ItemSprites = Sprites(2);
            t.m_FailedTopTextId = "2006";
            return t;
        }, t =>
        {
            Take("M7Yin", "M7Yang");
            // An empty click on slot 0 shows banner 2006. Putting M7Yang into slot 0 is refused
            // and the item stays in the bag; slot 0 only accepts M7Yin.
            t.Btn_TriggerClick(0);
            Top("2006");
            Put(t, "M7Yang", 0);
            Assert.Contains("M7Yang", GameDataManager.m_BagData);
        }, t => PutAll(t, "M7Yin", "M7Yang"));
    }

    [Fact]
    public void FourOrganLock()
    {
        string[] organs = { "M5Organ1", "M5Organ2", "M5Organ3", "M5Organ4" };
        Play(() =>
        {
            LockSetSameNameItem t = Make<LockSetSameNameItem>("OpenM5box2", 4);
            t.m_ItemNames = organs;
            t.m_ItemSprites = Sprites(4);
            return t;
        }, t =>
        {
            Take(organs);
            // Putting the match into a slot shows banner 2064, which is not set in the build
            // lambda. M5Organ4 is then accepted into slot 0 and leaves the bag.
            Put(t, "M3Match", 0);
            Top("2064");
            Put(t, "M5Organ4", 0);
            Assert.DoesNotContain("M5Organ4", GameDataManager.m_BagData);
        }, t =>
        {
            // After the restart, slot 0 still holds M5Organ4 from the wrong step. Organs 1 to 3
            // fill slots 1 to 3.
            for (int i = 1; i < 4; i++)
            {
                Put(t, organs[i - 1], i);
            }
        }, true);
    }

    [Fact]
    public void OrganLockGivesBack()
    {
        Launch();
        // This test skips Play. With m_CanGet set, the lock is only opened and then checked to
        // hand back an organ taken from slot 0.
        PutBack(Open(() =>
        {
            LockSetSameNameItem t = Make<LockSetSameNameItem>("M5Organs", 4);
            t.m_ItemNames = new[] { "M5Organ1", "M5Organ2", "M5Organ3", "M5Organ4" };
            t.m_ItemSprites = Sprites(4);
            t.m_CanGet = true;
            return t;
        }), "M5Organ1", "M5Organ2");
        Assert.Empty(Errors);
    }
}
