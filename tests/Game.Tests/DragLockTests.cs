/*
 * Drives the game's lock puzzles through the same calls the UI makes. Each factory builds a lock
 * under the current mission with Pop, wires hand-made child images in as its parts, and opens it
 * with Show. Tests then move pieces with Drag, Btn_TriggerClick or Tap. They check that wrong
 * moves leave the lock shut, that PressReset restores the start layout, and that the solving move
 * sets m_LockOpend. Restart relaunches on the same save folder, so building the lock again with
 * the same factory shows whether the solved state was saved and redrawn. Run advances frames
 * between steps so tweens and delays finish before each assertion.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drag, board and story locks, each built in the started mission and opened as a pop
/// </summary>
public class DragLockTests : GameTest
{
    /// <summary>
    /// Pointer data whose only set value is the delta; begin and end calls pass a zero delta and
    /// the whole move travels in one OnDrag.
    /// </summary>
    static PointerEventData Data(float x = 0, float y = 0)
    {
        return new PointerEventData(EventSystem.current) { delta = new Vector2(x, y) };
    }

    /// <summary>
    /// Builds a GameObject named after T that carries T plus the extra component types, and returns
    /// its T. op becomes the operation name only when the built component is a LockBase; the
    /// phonograph and explosive pops pass null for that reason.
    /// </summary>
    static T Pop<T>(string op, bool reset = false, params Type[] more) where T : PopBase
    {
        GameObject go = Boot.Build(typeof(T).Name, new[] { typeof(T) }.Concat(more).ToArray());
        // worldPositionStays is false, so the local coordinates set later are relative to the
        // mission object.
        go.transform.SetParent(MissionManager.Instance.m_MissionNow.transform, false);
        T pop = go.GetComponent<T>();
        if (pop is LockBase)
        {
            (pop as LockBase).m_OpreationName = op;
        }
        // Adds a ComponentReset aimed at the lock so that PressReset's button acts on it; locks
        // built without this flag are never reset in these tests.
        if (reset)
        {
            go.AddComponent<ComponentReset>().m_Lock = pop as LockBase;
        }
        return pop;
    }

    /// <summary>
    /// The expected coordinates in the tests are local positions under parent, set here.
    /// </summary>
    static GameObject Child(Component parent, string name, float x, float y, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Returns n Images named t0, t1 and so on, laid in a row 30 units apart on x at y 0. For
    /// example, n = 3 gives x = 0, 30 and 60. Most drag deltas below are offsets from these start
    /// points.
    /// </summary>
    static Image[] Images(Component parent, int n, params Type[] more)
    {
        return Enumerable.Range(0, n).Select(i => Child(parent, "t" + i, i * 30, 0, new[] { typeof(Image) }.Concat(more).ToArray()).GetComponent<Image>()).ToArray();
    }

    static T Show<T>(T pop) where T : PopBase
    {
        // Init gets an empty argument array; the 0.1 s run lets opening frames finish, including
        // any restore from the save, before the test reads state.
        pop.Init(new string[0]);
        MissionManager.Instance.OpenPop(pop);
        Run(0.1f);
        return pop;
    }

    static void Drag(Component item, float x, float y)
    {
        ((IBeginDragHandler)item).OnBeginDrag(Data());
        ((IDragHandler)item).OnDrag(Data(x, y));
        ((IEndDragHandler)item).OnEndDrag(Data());
        // Gives snapping or sliding tweens started by the drag time to settle before the caller
        // asserts positions.
        Run(0.3f);
    }

    static void PressReset()
    {
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).Btn_Reset();
        Run(0.1f);
    }

    /// <summary>
    /// Checks the current run first, because Launch clears Errors. It then relaunches on the same
    /// save folder and reopens the mission panel, so the next lock built reads what the earlier run
    /// saved.
    /// </summary>
    void Restart()
    {
        Assert.Empty(Errors);
        Launch();
        Window<Window_Start>(WindowName.Window_Start).Btn_OpenMissionPanel();
        Run(0.2f);
    }

    static Window_Bag Bag
    {
        get { return Window<Window_Bag>(WindowName.Window_Bag); }
    }

    static void Select(BagItem item)
    {
        // Clicking a bag item selects it; the explosive test relies on Btn_SetProp using the
        // selected item.
        item.OnPointerClick(Data());
    }

    /// <summary>
    /// The chat's line once typed in; then the chat is clicked away
    /// </summary>
    static string ChatLine()
    {
        // Waits 1.5 s for the chat to finish typing before reading its text; the click then closes
        // the chat.
        Run(1.5f);
        Window_Chat chat = Window<Window_Chat>(WindowName.Window_Chat);
        string line = chat.m_ContentText.text;
        chat.Btn_ContentClick();
        return line;
    }

    static LockGearBase Gear()
    {
        // Creates two gear items at x 0 and 30 with targets (100, 50) and (130, 50) and a
        // tolerance of 10.
        LockGearBase l = Pop<LockGearBase>("LockGame3", true);
        l.m_Tolerance = 10;
        l.m_Triggers = Images(l, 2, typeof(LockGearItem));
        for (int i = 0; i < 2; i++)
        {
            l.m_Triggers[i].GetComponent<LockGearItem>().m_TargetPos = new Vector2(i * 30 + 100, 50);
        }
        // The single rotate animation is counted by playCount to see that opening plays it exactly
        // once.
        l.RotateAnim = new[] { Child(l, "anim", 0, 0, typeof(DOTweenAnimation)).GetComponent<DOTweenAnimation>() };
        return Show(l);
    }

    [Fact]
    public void LockGear()
    {
        Launch();
        LockGearBase l = Gear();
        LockGearItem gear = l.m_Triggers[0].GetComponent<LockGearItem>();
        // From (0, 0), a (60, 20) drag leaves the gear far from (100, 50), so it stays clickable.
        Drag(gear, 60, 20);
        Assert.True(l.m_Triggers[0].raycastTarget);
        // The second drag brings the total to (95, 55), 5 off on each axis and within the
        // tolerance of 10. The gear snaps to (100, 50) and stops taking raycasts, but one placed
        // gear does not open the lock.
        Drag(gear, 35, 35);
        Assert.Equal(new Vector2(100, 50), l.m_Triggers[0].rectTransform.anchoredPosition);
        Assert.False(l.m_Triggers[0].raycastTarget);
        Assert.False(l.m_LockOpend);
        // Reset puts gear 0 back at (0, 0) and makes it clickable again.
        PressReset();
        Assert.Equal(new Vector2(0, 0), l.m_Triggers[0].rectTransform.anchoredPosition);
        Assert.True(l.m_Triggers[0].raycastTarget);
        // (95, 55) in one drag snaps gear 0, and a (100, 50) drag takes gear 1 from (30, 0)
        // exactly onto (130, 50). That opens the lock and plays the animation once.
        Drag(gear, 95, 55);
        Drag(l.m_Triggers[1].GetComponent<LockGearItem>(), 100, 50);
        Assert.True(l.m_LockOpend);
        Assert.Equal(1, l.RotateAnim[0].playCount);
        Restart();
        // After relaunch the saved lock comes up solved: the animation plays once more and the
        // second gear is fully transparent.
        l = Gear();
        Assert.True(l.m_LockOpend);
        Assert.Equal(1, l.RotateAnim[0].playCount);
        Assert.Equal(0, l.m_Triggers[1].color.a);
        Assert.Empty(Errors);
    }

    static LockJigsawBase Jigsaw()
    {
        // Creates seven pieces at (i·30, 0), each with target (i·30, 100) and a tolerance of 10.
        LockJigsawBase l = Pop<LockJigsawBase>("LockGame7", true);
        l.m_Tolerance = 10;
        l.m_Triggers = Images(l, 7, typeof(LockJigsawDragItem));
        for (int i = 0; i < 7; i++)
        {
            l.m_Triggers[i].GetComponent<LockJigsawDragItem>().m_TargetPos = new Vector2(i * 30, 100);
        }
        return Show(l);
    }

    [Fact]
    public void LockJigsaw()
    {
        Launch();
        LockJigsawBase l = Jigsaw();
        // A (0, 50) drag leaves piece 0 fifty units short of (0, 100), so it stays draggable.
        Drag(l.m_Triggers[0].GetComponent<LockJigsawDragItem>(), 0, 50);
        Assert.True(l.m_Triggers[0].raycastTarget);
        PressReset();
        Assert.Equal(new Vector2(0, 0), l.m_Triggers[0].rectTransform.anchoredPosition);
        for (int i = 0; i < 7; i++)
        {
            Assert.False(l.m_LockOpend);
            // A (5, 95) drag puts piece i at (i·30 + 5, 95), within tolerance, so it locks in
            // place; the lock stays shut until all seven are placed.
            Drag(l.m_Triggers[i].GetComponent<LockJigsawDragItem>(), 5, 95);
            Assert.False(l.m_Triggers[i].raycastTarget);
        }
        Assert.True(l.m_LockOpend);
        Restart();
        l = Jigsaw();
        Assert.True(l.m_LockOpend);
        // After relaunch piece 3 is redrawn at its target, 3·30 = 90 on x.
        Assert.Equal(new Vector2(90, 100), l.m_Triggers[3].rectTransform.anchoredPosition);
        Assert.Empty(Errors);
    }

    static LockKlotskiBase Klotski()
    {
        // Sets up a 4 × 3 grid of 60-unit cells with goal cell (2, 1), whose screen spot is
        // TrueTrans. The 2 × 1 target block starts at column 0, row 1. A 1 × 1 block with move
        // type 1 sits at column 2, row 1, directly in the target's way.
        LockKlotskiBase l = Pop<LockKlotskiBase>("LockGame1", true);
        l.m_SizeX = 4;
        l.m_SizeY = 3;
        l.m_GridSize = 60;
        l.m_TargetX = 2;
        l.m_TargetY = 1;
        l.TrueTrans.localPosition = new Vector3(150, 0, 0);
        l.m_Triggers = Images(l, 2, typeof(LockKlotskiDragItem));
        LockKlotskiDragItem target = l.m_TargetItem = l.m_Triggers[0].GetComponent<LockKlotskiDragItem>();
        target.m_PosY = target.m_SizeY = 1;
        target.m_SizeX = 2;
        LockKlotskiDragItem block = l.m_Triggers[1].GetComponent<LockKlotskiDragItem>();
        block.m_PosX = 2;
        // The chained assignment sets PosY, SizeX, SizeY and MoveType all to 1.
        block.m_PosY = block.m_SizeX = block.m_SizeY = block.m_MoveType = 1;
        return Show(l);
    }

    [Fact]
    public void LockKlotski()
    {
        Launch();
        LockKlotskiBase l = Klotski();
        LockKlotskiDragItem block = l.m_Triggers[1].GetComponent<LockKlotskiDragItem>();
        // Two cells right would need column 2, which the block fills, so the target stays at
        // column 0.
        Drag(l.m_TargetItem, 120, 0);
        Assert.Equal(0, l.m_TargetItem.m_PosX);
        // A +60 drag moves the block one cell, from row 1 to row 0, out of the target's row.
        Drag(block, 0, 60);
        Assert.Equal(0, block.m_PosY);
        PressReset();
        // Reset restores both the block's grid row and its anchored position (30, 0), where Images
        // placed it.
        Assert.Equal(1, block.m_PosY);
        Assert.Equal(new Vector2(30, 0), block.GetComponent<RectTransform>().anchoredPosition);
        Drag(l.m_TargetItem, 120, 0);
        Assert.False(l.m_LockOpend);
        // With the block moved again by a 55-unit drag, a 110-unit drag takes the target to column
        // 2, the goal. Neither delta is a whole multiple of 60.
        Drag(block, 0, 55);
        Drag(l.m_TargetItem, 110, 0);
        Assert.Equal(2, l.m_TargetItem.m_PosX);
        Assert.True(l.m_LockOpend);
        Restart();
        l = Klotski();
        Assert.True(l.m_LockOpend);
        // After relaunch the target is drawn at TrueTrans's world position.
        Assert.Equal(l.TrueTrans.position, l.m_TargetItem.transform.position);
        Assert.Empty(Errors);
    }

    static LockLightOn LightOn()
    {
        // Gives all 36 lights the second sprite; the lock sets its own start pattern on opening,
        // since 16 show as lit right after Show.
        LockLightOn l = Pop<LockLightOn>("LockGame4", true);
        l.replaceSprites = new[] { Resources.Load<Sprite>("on"), Resources.Load<Sprite>("off") };
        l.m_Triggers = Images(l, 36);
        foreach (Image i in l.m_Triggers)
        {
            i.sprite = l.replaceSprites[1];
        }
        return Show(l);
    }

    [Fact]
    public void LockLightOn()
    {
        Launch();
        LockLightOn l = LightOn();
        // Counts the lights showing replaceSprites[0].
        Func<int> lit = () => l.m_Triggers.Count(i => i.sprite == l.replaceSprites[0]);
        Assert.Equal(16, lit());
        // Clicking light 0 raises the lit count from 16 to 21.
        l.Btn_TriggerClick(0);
        Assert.Equal(21, lit());
        PressReset();
        Assert.Equal(16, lit());
        // Clicks on 0, 4 and 7 leave the lock shut; a click on 30 then turns every light off, and
        // that opens it.
        foreach (int i in new[] { 0, 4, 7 })
        {
            l.Btn_TriggerClick(i);
        }
        Assert.False(l.m_LockOpend);
        l.Btn_TriggerClick(30);
        Assert.Equal(0, lit());
        Assert.True(l.m_LockOpend);
        Restart();
        l = LightOn();
        Assert.True(l.m_LockOpend);
        Assert.Equal(0, lit());
        // After relaunch the solved lights no longer take clicks.
        Assert.False(l.m_Triggers[0].raycastTarget);
        Assert.Empty(Errors);
    }

    static M8Game6 Laser()
    {
        // Sets up a 7 × 7 grid of 60-unit cells, with the same image serving as all three beam
        // pieces.
        M8Game6 l = Pop<M8Game6>("LockGame6", true);
        l.m_SizeX = l.m_SizeY = 7;
        l.m_GridSize = 60;
        l.VerticalLaser = l.CrosswiseLaser = l.SlantLaser = Child(l, "laser", 0, 0, typeof(Image));
        l.IfSkipPos = Images(l, 5).Select(i => i.rectTransform).ToArray();
        l.SkipImage = Images(l, 1);
        l.m_Triggers = Images(l, 18, typeof(Game6Item));
        // Items 0 to 5 take (x, y) pairs from cells: item 0 at (6, 3), item 1 at (0, 5), item 2 at
        // (2, 3). Items 6 to 17 fill columns 0 to 5 of rows 0 and 1 via (i − 6) % 6 and (i − 6) /
        // 6; item 12, for example, lands at (0, 1).
        int[] cells = { 6, 3, 0, 5, 2, 3, 0, 6, 1, 6, 2, 6 };
        for (int i = 0; i < 18; i++)
        {
            Game6Item item = l.m_Triggers[i].GetComponent<Game6Item>();
            item.rect = l.m_Triggers[i].rectTransform;
            item.m_SizeX = item.m_SizeY = 1;
            item.m_PosX = i < 6 ? cells[i * 2] : (i - 6) % 6;
            item.m_PosY = i < 6 ? cells[i * 2 + 1] : (i - 6) / 6;
        }
        // Item 0 is the only movable piece and faces Left; item 1 faces RightUp and item 2 is the
        // Receive piece.
        l.m_Triggers[0].GetComponent<Game6Item>().m_MoveType = 1;
        l.m_Triggers[0].GetComponent<Game6Item>().m_Dir = LaserType.Left;
        l.m_Triggers[1].GetComponent<Game6Item>().m_Dir = LaserType.RightUp;
        l.m_Triggers[2].GetComponent<Game6Item>().m_Dir = LaserType.Receive;
        return Show(l);
    }

    [Fact]
    public void M8Game6Laser()
    {
        Launch();
        M8Game6 l = Laser();
        Game6Item mirror = l.m_Triggers[0].GetComponent<Game6Item>();
        // The number of children under the lock's parent changes with the beam path; it is 7 at
        // the start.
        Func<int> beams = () => l.parent.childCount;
        Assert.Equal(7, beams());
        // Together the two drags leave the mirror one row further, at PosY 4. The path then spans
        // 11 children instead of 7, without opening the lock.
        Drag(mirror, 0, -60);
        Drag(mirror, 0, 4);
        Assert.Equal(4, mirror.m_PosY);
        Assert.Equal(11, beams());
        Assert.False(l.m_LockOpend);
        PressReset();
        Assert.Equal(3, mirror.m_PosY);
        Assert.Equal(7, beams());
        // A −110 drag from row 3 opens the lock and shows SkipImage at full alpha.
        Drag(mirror, 0, -110);
        Assert.True(l.m_LockOpend);
        Assert.Equal(1, l.SkipImage[0].color.a);
        Restart();
        l = Laser();
        Assert.True(l.m_LockOpend);
        // After relaunch the mirror is drawn at IfSkipPos[0].
        Assert.Equal(l.IfSkipPos[0].anchoredPosition, l.m_Triggers[0].rectTransform.anchoredPosition);
        Assert.Equal(1, l.SkipImage[0].color.a);
        Assert.Empty(Errors);
    }

    [Fact]
    public void LaserBoard()
    {
        Launch();
        // Built without a reset, since only beam counts and one drag are checked.
        LaserBase l = Pop<LaserBase>("LaserBoard");
        l.m_SizeX = l.m_SizeY = 7;
        l.m_GridSize = 60;
        l.VerticalLaser = l.CrosswiseLaser = l.SlantLaser = Child(l, "laser", 0, 0, typeof(Image));
        l.m_Triggers = Images(l, 2, typeof(LaserDragItem));
        LaserDragItem[] items = l.m_Triggers.Select(t => t.GetComponent<LaserDragItem>()).ToArray();
        for (int i = 0; i < 2; i++)
        {
            items[i].rect = l.m_Triggers[i].rectTransform;
            items[i].m_SizeX = items[i].m_SizeY = 1;
            items[i].m_PosX = 6;
            items[i].m_PosY = i * 2 + 1;
        }
        // a beam down the last column turns down at the first item and left at the second, which slides one cell down
        items[0].m_Dir = LaserType.Down;
        items[1].m_Dir = LaserType.Left;
        items[1].m_MoveType = 1;
        Show(l);
        // The start layout gives 10 children under the parent.
        Assert.Equal(10, l.parent.childCount);
        Drag(items[1], 0, -60);
        // The −60 drag moves items[1] from row 3 to row 4, and the child count rises to 11.
        Assert.Equal(4, items[1].m_PosY);
        Assert.Equal(11, l.parent.childCount);
        Assert.Empty(Errors);
    }

    /// <summary>
    /// Both strings list the 4 × 4 board row by row. Each letter names a sprite loaded from
    /// Resources, so Tiles reads the board back as the same kind of string.
    /// </summary>
    const string Game5Start = "AAAACCCCAAAABBBB", Game5Key = "AABABCCAACCBABAA";

    static M8Game5 Game5()
    {
        M8Game5 l = Pop<M8Game5>("LockGame5", true);
        l.SizeX = l.SizeY = 4;
        // One goal sprite per cell, taken from Game5Key.
        l.TrueSprite = Game5Key.Select(c => Resources.Load<Sprite>(c.ToString())).ToArray();
        l.MoveImage = Images(l, 16);
        for (int i = 0; i < 16; i++)
        {
            l.MoveImage[i].sprite = Resources.Load<Sprite>(Game5Start[i].ToString());
        }
        return Show(l);
    }

    static string Tiles(M8Game5 l)
    {
        // Joins the sprite names in index order, 0 to 15.
        return string.Concat(l.MoveImage.Select(i => i.sprite.name));
    }

    [Fact]
    public void M8Game5Shift()
    {
        Launch();
        M8Game5 l = Game5();
        // Clicking 12 shifts the whole sequence one place: each tile moves to the next index and
        // the last B wraps to index 0, giving BAAAACCCCAAAABBB.
        l.Btn_TriggerClick(12);
        Assert.Equal("BAAAACCCCAAAABBB", Tiles(l));
        PressReset();
        Assert.Equal(Game5Start, Tiles(l));
        // After these five clicks the board still differs from Game5Key; the click on 14 completes
        // it.
        foreach (int i in new[] { 12, 10, 3, 12, 4 })
        {
            l.Btn_TriggerClick(i);
        }
        Assert.False(l.m_LockOpend);
        l.Btn_TriggerClick(14);
        Assert.True(l.m_LockOpend);
        Restart();
        l = Game5();
        Assert.True(l.m_LockOpend);
        Assert.Equal(Game5Key, Tiles(l));
        Assert.Empty(Errors);
    }

    static M8Game2Move Game2()
    {
        M8Game2Move l = Pop<M8Game2Move>("LockGame2", true);
        // Creates eight nodes 100 apart along y 50.
        l.MoveTrans = Enumerable.Range(0, 8).Select(i => Child(l, "node" + i, i * 100, 50).transform).ToArray();
        l.m_Triggers = Images(l, 7);
        for (int i = 0; i < 7; i++)
        {
            // Seven pieces sit on nodes 1 to 7, leaving node 0 empty.
            l.m_Triggers[i].transform.position = l.MoveTrans[i + 1].position;
        }
        return Show(l);
    }

    static void Tap(LockBase l, int index)
    {
        l.Btn_TriggerClick(index);
        // 0.7 s lets the piece's move animation finish.
        Run(0.7f);
    }

    [Fact]
    public void M8Game2MoveTap()
    {
        Launch();
        M8Game2Move l = Game2();
        // Tapping piece 5 leaves it on node 6.
        Tap(l, 5);
        Assert.Equal(l.MoveTrans[6].position, l.m_Triggers[5].transform.position);
        Assert.False(l.m_LockOpend);
        // Piece 1 moves from node 2 to node 0, the empty node.
        Tap(l, 1);
        Assert.Equal(l.MoveTrans[0].position, l.m_Triggers[1].transform.position);
        PressReset();
        Assert.Equal(l.MoveTrans[2].position, l.m_Triggers[1].transform.position);
        // These twelve taps end with piece 3 on node 7 and the lock open; after relaunch piece 1
        // is drawn on node 3.
        foreach (int i in new[] { 1, 2, 1, 4, 5, 6, 4, 3, 5, 6, 4, 3 })
        {
            Tap(l, i);
        }
        Assert.Equal(l.MoveTrans[7].position, l.m_Triggers[3].transform.position);
        Assert.True(l.m_LockOpend);
        Restart();
        l = Game2();
        Assert.True(l.m_LockOpend);
        Assert.Equal(l.MoveTrans[3].position, l.m_Triggers[1].transform.position);
        Assert.Empty(Errors);
    }

    static M8Game8 Game8()
    {
        M8Game8 l = Pop<M8Game8>("LockGame8", true);
        l.trueOrderRectTransform = Images(l, 3).Select(i => i.rectTransform).ToArray();
        l.m_Triggers = Images(l, 3);
        // The start matches the assertion below: slot 0 holds piece 1, the first entry of key. The
        // solving swap leaves pieces in TrueKey's order 0, 1, 2.
        l.key = new[] { 1, 0, 2 };
        l.beginKey = new[] { 1, 0, 2 };
        l.TrueKey = new[] { 0, 1, 2 };
        l.ShowImage = Images(l, 1);
        // ShowImage starts clear and reaches alpha 1 once the lock is solved.
        l.ShowImage[0].color = Color.clear;
        return Show(l);
    }

    [Fact]
    public void M8Game8Swap()
    {
        Launch();
        M8Game8 l = Game8();
        Vector3 slot0 = l.trueOrderRectTransform[0].position;
        Assert.Equal(slot0, l.m_Triggers[1].rectTransform.position);
        // Clicks on 0 and then 2 swap those pieces: piece 2 takes slot 1, where piece 0 was, and
        // piece 1 stays in slot 0.
        l.Btn_TriggerClick(0);
        l.Btn_TriggerClick(2);
        Assert.Equal(slot0, l.m_Triggers[1].rectTransform.position);
        Assert.Equal(l.trueOrderRectTransform[1].position, l.m_Triggers[2].rectTransform.position);
        // This click leaves piece 2 selected. Reset turns its tint back to white and returns it to
        // slot 2.
        l.Btn_TriggerClick(2);
        PressReset();
        Assert.Equal(Color.white, l.m_Triggers[2].GetComponent<Image>().color);
        Assert.Equal(l.trueOrderRectTransform[2].position, l.m_Triggers[2].rectTransform.position);
        // Swapping piece 0 in slot 1 with piece 1 in slot 0 gives the order 0, 1, 2 and opens the
        // lock.
        l.Btn_TriggerClick(0);
        Assert.False(l.m_LockOpend);
        l.Btn_TriggerClick(1);
        Assert.Equal(slot0, l.m_Triggers[0].rectTransform.position);
        Assert.True(l.m_LockOpend);
        // Waits 0.6 s for ShowImage to reach full alpha.
        Run(0.6f);
        Assert.Equal(1, l.ShowImage[0].color.a);
        Restart();
        l = Game8();
        Assert.True(l.m_LockOpend);
        Assert.Equal(1, l.ShowImage[0].color.a);
        Assert.Empty(Errors);
    }

    static LockClickStar Star()
    {
        LockClickStar l = Pop<LockClickStar>("LockM2Dagger");
        // Creates five frame sprites, five stars and five halos.
        l.SpriteFrames = Enumerable.Range(0, 5).Select(i => Resources.Load<Sprite>("frame" + i)).ToArray();
        l.m_Triggers = Images(l, 5);
        l.clickHalo = Images(l, 5);
        // Adds a DOTweenAnimation to StarHalo so the test can count its plays.
        l.StarHalo.gameObject.AddComponent<DOTweenAnimation>();
        return Show(l);
    }

    [Fact]
    public void LockClickStarDagger()
    {
        Launch();
        LockClickStar l = Star();
        // StarGameInit starts a round; it is called again below to start a second one.
        l.StarGameInit();
        for (int i = 0; i < 5; i++)
        {
            // Star 2 stays clickable through four clicks, and the fifth disables it; the chat then
            // shows text 10251.
            Assert.True(l.m_Triggers[2].raycastTarget);
            l.Btn_TriggerClick(2);
            Run(0.4f);
        }
        Assert.False(l.m_Triggers[2].raycastTarget);
        Assert.Equal(LanguageManager.Instance.GetText("10251"), ChatLine());
        l.StarGameInit();
        // The new round makes stars clickable again.
        Assert.True(l.m_Triggers[0].raycastTarget);
        // These four clicks leave the lock shut; clicking star 1 next opens it, plays the halo
        // once and shows text 10261.
        foreach (int i in new[] { 0, 4, 3, 0 })
        {
            l.Btn_TriggerClick(i);
            Run(0.4f);
        }
        Assert.False(l.m_LockOpend);
        l.Btn_TriggerClick(1);
        Assert.True(l.m_LockOpend);
        Assert.Equal(1, l.StarHalo.GetComponent<DOTweenAnimation>().playCount);
        Assert.Equal(LanguageManager.Instance.GetText("10261"), ChatLine());
        Restart();
        l = Star();
        Assert.True(l.m_LockOpend);
        // The third argument compares to one decimal place; after relaunch the dagger is drawn at
        // z 350.
        Assert.Equal(350, l.Dagger.localEulerAngles.z, 1);
        Assert.Empty(Errors);
    }

    static M5PhonographGame Phonograph()
    {
        // Builds a PopBase with M5PhonographGame beside it; because the built component is not a
        // LockBase, the null name is never set.
        M5PhonographGame game = Pop<PopBase>(null, false, typeof(M5PhonographGame)).GetComponent<M5PhonographGame>();
        game.m_Key = "1212";
        Show(game.GetComponent<PopBase>());
        return game;
    }

    [Fact]
    public void M5Phonograph()
    {
        Launch();
        // Puts M2Script in the bag; the solve takes it out.
        Bag.GetItem(GameDataManager.GetItemInfo("M2Script"), false);
        M5PhonographGame game = Phonograph();
        // The wrong sequence 1, 1, 2, 2 disables the right button, and 0.5 s later it takes clicks
        // again.
        foreach (int i in new[] { 1, 1, 2, 2 })
        {
            game.Btn_Click(i);
        }
        Assert.False(game.right.raycastTarget);
        Run(0.5f);
        Assert.True(game.right.raycastTarget);
        // After 1, 2, 1 nothing is saved yet; the final 2 matches 1212. That saves PhonographGame,
        // enables RotateOrgan and removes M2Script.
        foreach (int i in new[] { 1, 2, 1 })
        {
            game.Btn_Click(i);
        }
        Assert.False(GameDataManager.GetOpreationData("PhonographGame"));
        game.Btn_Click(2);
        Assert.True(GameDataManager.GetOpreationData("PhonographGame"));
        Assert.True(game.RotateOrgan.raycastTarget);
        Assert.False(Bag.hasItemByName("M2Script"));
        Restart();
        game = Phonograph();
        // After relaunch the saved state shows: RotateOrgan enabled, the left button disabled and
        // transparent, and the item still gone.
        Assert.True(game.RotateOrgan.raycastTarget);
        Assert.False(game.left.raycastTarget);
        Assert.Equal(0, game.left.color.a);
        Assert.False(Bag.hasItemByName("M2Script"));
        Assert.Empty(Errors);
    }

    static M7MakeExplosive Explosive()
    {
        // Passes a null name and no reset.
        M7MakeExplosive pop = Pop<M7MakeExplosive>(null);
        pop.m_SetSprites = new[] { Resources.Load<Sprite>("s0"), Resources.Load<Sprite>("s1"), Resources.Load<Sprite>("s2") };
        return Show(pop);
    }

    [Fact]
    public void M7MakeExplosiveMix()
    {
        Launch();
        // Indexes 0 to 4 are sulphur, saltpeter, charcoal, match and scrip.
        BagItem[] items = new[] { "M7Sulphur", "M7Sltpeter", "M7Charcoal", "M3Match", "M7Scrip" }.Select(n => Bag.GetItem(GameDataManager.GetItemInfo(n), false)).ToArray();
        M7MakeExplosive pop = Explosive();
        // Setting sulphur and then the match shows text 10191 without saving Ignite.
        foreach (int i in new[] { 0, 3 })
        {
            Select(items[i]);
            pop.Btn_SetProp();
        }
        Assert.Equal(LanguageManager.Instance.GetText("10191"), ChatLine());
        Assert.False(GameDataManager.GetOpreationData("Ignite"));
        // Selects item i/2 at i = 0, 2 and 5 and sets on every pass: sulphur twice (i = 0 to 1),
        // saltpeter three times (2 to 4) and charcoal four times (5 to 8).
        for (int i = 0; i < 9; i++)
        {
            if (i == 0 || i == 2 || i == 5)
            {
                Select(items[i / 2]);
            }
            pop.Btn_SetProp();
        }
        // Setting the match now saves Ignite and plays the shake once. Charcoal and scrip leave
        // the bag; the match stays.
        Select(items[3]);
        pop.Btn_SetProp();
        Assert.True(GameDataManager.GetOpreationData("Ignite"));
        Assert.Equal(1, pop.shake.playCount);
        Assert.False(Bag.hasItemByName("M7Charcoal"));
        Assert.False(Bag.hasItemByName("M7Scrip"));
        Assert.True(Bag.hasItemByName("M3Match"));
        Restart();
        pop = Explosive();
        // After relaunch the finished state is drawn: OpenBourock shown, m_Ignite hidden, the set
        // icon disabled and sulphur gone.
        Assert.Equal(1, pop.OpenBourock.color.a);
        Assert.Equal(0, pop.m_Ignite.color.a);
        Assert.False(pop.m_SetIcon.raycastTarget);
        Assert.False(Bag.hasItemByName("M7Sulphur"));
        Assert.Empty(Errors);
    }

    static GearGame GearMaze(string op = "GearGame")
    {
        GearGame l = Pop<GearGame>(op, true);
        // A ComponentSkip aimed at the lock lets the GearSkip variant be skipped for gold.
        l.gameObject.AddComponent<ComponentSkip>().m_Lock = l;
        // Coordinate 0 leads Right to point 1. Coordinate 1 leads Left to point 0 and Down to
        // point 2, moved to (30, −100).
        l.MoveCoordinate = Images(l, 2, typeof(Coordinate)).Select(i => i.GetComponent<Coordinate>()).ToArray();
        RectTransform[] points = Images(l, 3).Select(i => i.rectTransform).ToArray();
        points[2].localPosition = new Vector3(30, -100, 0);
        l.MoveCoordinate[0].RightRectTransform = points[1];
        l.MoveCoordinate[0].Right = 1;
        l.MoveCoordinate[1].LeftRectTransform = points[0];
        l.MoveCoordinate[1].DownRectTransform = points[2];
        l.MoveCoordinate[1].Down = -1;
        l.gearIsRotate = Images(l, 2, typeof(GearCollision)).Select(i => i.GetComponent<GearCollision>()).ToArray();
        l.gear1IsRotate = Images(l, 2, typeof(GearCollision1)).Select(i => i.GetComponent<GearCollision1>()).ToArray();
        foreach (GearCollision1 g in l.gear1IsRotate)
        {
            // Each GearCollision1 uses its own image as its Axis.
            g.Axis = g.GetComponent<Image>();
        }
        // Offsets the lock to (40, 25); every position assertion compares world positions, which
        // include this offset.
        l.transform.localPosition = new Vector3(40, 25, 0);
        return Show(l);
    }

    [Fact]
    public void GearGameMove()
    {
        Launch();
        GearGame l = GearMaze();
        Transform piece = l.mGameobject;
        // Right moves the piece onto point 1; Down from there does not move it.
        l.Right();
        Run(0.4f);
        Assert.Equal(l.MoveCoordinate[0].RightRectTransform.position, piece.position);
        l.Down();
        Run(0.4f);
        Assert.Equal(l.MoveCoordinate[0].RightRectTransform.position, piece.position);
        // Reset returns the piece to point 0, coordinate 1's Left.
        PressReset();
        Assert.Equal(l.MoveCoordinate[1].LeftRectTransform.position, piece.position);
        l.Right();
        Run(0.4f);
        GameObject gate = l.gear1IsRotate[1].gameObject;
        // Two collisions on the second gate leave Down blocked. A third, followed by 0.6 s, turns
        // the gate to 90 degrees on z; Down then moves the piece to point 2 and opens the lock.
        EngineHost.Send(gate, "OnCollisionEnter2D", new Collision2D());
        EngineHost.Send(gate, "OnCollisionEnter2D", new Collision2D());
        l.Down();
        Run(0.4f);
        Assert.False(l.m_LockOpend);
        EngineHost.Send(gate, "OnCollisionEnter2D", new Collision2D());
        Run(0.6f);
        Assert.Equal(90, gate.transform.eulerAngles.z, 1);
        l.Down();
        Run(0.4f);
        Assert.True(l.m_LockOpend);
        Assert.Equal(l.MoveCoordinate[1].DownRectTransform.position, piece.position);
        Restart();
        // After relaunch the piece is drawn at point 2.
        l = GearMaze();
        Assert.True(l.m_LockOpend);
        Assert.Equal(l.MoveCoordinate[1].DownRectTransform.position, l.mGameobject.position);
        // The GearSkip variant with 5 gold is skipped through the confirm window, and its piece is
        // placed at point 2 at once.
        l = GearMaze("GearSkip");
        GameDataManager.Gold = 5;
        Window<Window_Common>(WindowName.Window_Common).Btn_Skip();
        Window<Window_CW>(WindowName.Window_CW).Btn_CWYes();
        Assert.Equal(l.MoveCoordinate[1].DownRectTransform.position, l.mGameobject.position);
        Assert.Empty(Errors);
    }
}
