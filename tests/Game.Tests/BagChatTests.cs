/*
 * Tests that drive the bag and chat windows and scene components as a player would. Items are
 * added with GetItem, slots and components are tapped through their click handlers, and Run
 * advances game time before the checks. Scene builds a component the way Boot builds prefabs and
 * puts it under the current mission. Every test starts from Launch, and most end by asserting that
 * Errors is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class BagChatTests : GameTest
{
    static Window_Bag Bag()
    {
        return Window<Window_Bag>(WindowName.Window_Bag);
    }

    static BagItem Slot(string name)
    {
        BagItem item;
        Bag().GetItem(name, out item);
        return item;
    }

    /// <summary>
    /// Calls the click handler directly with a new event on the current EventSystem, as a tap
    /// would; a component without IPointerClickHandler fails the cast.
    /// </summary>
    static void Click(Component c)
    {
        ((IPointerClickHandler)c).OnPointerClick(new PointerEventData(EventSystem.current));
    }

    /// <summary>
    /// The checks compare against the language table rather than literal strings.
    /// </summary>
    static string Text(string id)
    {
        return LanguageManager.Instance.GetText(id);
    }

    /// <summary>
    /// Scene content: an object built as Unity would load it, put under the mission and activated
    /// </summary>
    static T Scene<T>(string name, params Type[] more) where T : Component
    {
        List<Type> types = new List<Type>(more);
        // T goes in last, so extra types such as Image are already on the object when T is added
        // and filled.
        types.Add(typeof(T));
        // Boot.Build leaves the object inactive, so tests that need OnEnable call SetActive(true)
        // themselves.
        GameObject go = Boot.Build(name, types.ToArray());
        go.transform.SetParent(MissionManager.Instance.m_MissionNow.transform, false);
        return go.GetComponent<T>();
    }

    [Fact]
    public void PickUp()
    {
        Launch();
        Window_Bag bag = Bag();
        // GetItem returns the new slot, and the slot's icon sprite carries the item's name.
        BagItem slot = bag.GetItem(GameDataManager.GetItemInfo("M3Match"));
        Assert.Equal("M3Match", slot.m_Info.m_ItemName);
        Assert.Equal("M3Match", slot.m_Icon.sprite.name);
        // The icon stays hidden at first and is enabled within 1.6 seconds.
        Assert.False(slot.m_Icon.enabled);
        Assert.Equal(new[] { "M3Match" }, GameDataManager.m_BagData);
        Run(1.6f);
        Assert.True(slot.m_Icon.enabled);
        // After these there are six items in all, and the scroll rect's movement becomes
        // Unrestricted.
        string[] names = { "M7Yin", "M7Yang", "M9Prop1", "M9Prop2", "M9Prop3" };
        foreach (string n in names)
            bag.GetItem(GameDataManager.GetItemInfo(n));
        Assert.NotNull(Slot("M9Prop3"));
        Assert.Equal(ScrollRect.MovementType.Unrestricted, bag.m_ScroolRect.movementType);
        Assert.Empty(Errors);
        // An unknown name returns null and logs an error naming it, so this check comes after the
        // empty-errors check.
        Assert.Null(GameDataManager.GetItemInfo("NoSuchItem"));
        Assert.Contains(Errors, e => e.Contains("NoSuchItem"));
    }

    [Fact]
    public void Select()
    {
        Launch();
        Window_Bag bag = Bag();
        // M2Script is a Tip item: one tap shows its big sprite in m_CSIcon and selects it, and a
        // second tap hides the sprite and deselects the item.
        BagItem tip = bag.GetItem(GameDataManager.GetItemInfo("M2Script"));
        BagItem match = bag.GetItem(GameDataManager.GetItemInfo("M3Match"));
        Click(tip);
        Assert.True(bag.m_CSIcon.enabled);
        Assert.Equal("M2ScriptBig", bag.m_CSIcon.sprite.name);
        Assert.True(bag.IsSelect("M2Script"));
        Click(tip);
        Assert.False(bag.m_CSIcon.enabled);
        Assert.False(bag.IsSelect("M2Script"));
        Assert.False(tip.m_SelectImage.enabled);

        Click(match);
        Assert.True(bag.IsSelect("M3Match"));
        Assert.True(match.m_SelectImage.enabled);
        Assert.False(bag.IsSelect("M2Script"));
        Click(match);
        Assert.False(bag.IsSelect("M3Match"));

        // A Combi item with a big sprite shows that sprite on a tap, the same as a Tip item.
        ItemInfo big = new ItemInfo("Box", Resources.Load<Sprite>("Box"), ItemType.Combi, Resources.Load<Sprite>("BoxBig"));
        Click(bag.GetItem(big));
        Assert.Equal("BoxBig", bag.m_CSIcon.sprite.name);
        Assert.True(bag.IsSelect("Box"));
        Click(Slot("Box"));
        Assert.False(bag.m_CSIcon.enabled);

        PopBase pop = Scene<PopBase>("Letter");
        // The pop and the BagPop item share the name Letter. Tapping the item activates the pop
        // and selects the item; tapping again hides the pop and deselects the item.
        MissionManager.Instance.m_MissionNow.m_Pops = new[] { pop };
        BagItem letter = bag.GetItem(new ItemInfo("Letter", ItemType.BagPop));
        Click(letter);
        Assert.True(pop.gameObject.activeSelf);
        Assert.True(bag.IsSelect("Letter"));
        Click(letter);
        Assert.False(pop.gameObject.activeSelf);
        Assert.False(bag.IsSelect("Letter"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void CombineAndSplit()
    {
        Launch();
        Window_Bag bag = Bag();
        // Rope and Hook make M7Yin; with m_Destroy2 false, Hook is kept.
        bag.m_CombiInfos = new[] { new CSInfo { m_Part1Name = "Rope", m_Part2Name = "Hook", m_CombiName = new[] { "M7Yin" }, m_Destroy2 = false } };
        bag.m_SplitInfos = new[] { new CSInfo { m_Part1Name = "Pack", m_Part2Name = "", m_CombiName = new[] { "M9Prop1", "M9Prop2" } } };
        bag.GetItem(new ItemInfo("Rope", ItemType.Combi));
        bag.GetItem(new ItemInfo("Hook", ItemType.Combi));
        // With Hook selected, tapping Rope removes Rope, adds M7Yin, saves M7Yin's flag and leaves
        // nothing selected.
        Click(Slot("Hook"));
        Click(Slot("Rope"));
        Assert.False(bag.hasItemByName("Rope"));
        Assert.True(bag.hasItemByName("Hook"));
        Assert.True(bag.hasItemByName("M7Yin"));
        Assert.Equal(new[] { "Hook", "M7Yin" }, GameDataManager.m_BagData);
        Assert.True(GameDataManager.GetOpreationData("M7Yin"));
        Assert.Null(bag.m_SelectedItem);

        bag.GetItem(new ItemInfo("Pack", Resources.Load<Sprite>("Pack"), ItemType.Split, Resources.Load<Sprite>("PackBig")));
        Click(Slot("Pack"));
        Assert.True(bag.m_CSIcon.enabled);
        // Tapping the big icon splits Pack into its parts in order, and the first part is
        // selected.
        bag.Btn_BigIconClick();
        Assert.False(bag.hasItemByName("Pack"));
        Assert.True(bag.hasItemByName("M9Prop1"));
        Assert.True(bag.hasItemByName("M9Prop2"));
        Assert.True(bag.IsSelect("M9Prop1"));
        Assert.Equal(new[] { "Hook", "M7Yin", "M9Prop1", "M9Prop2" }, GameDataManager.m_BagData);
        Assert.Empty(Errors);
    }

    [Fact]
    public void Use()
    {
        Launch();
        Window_Bag bag = Bag();
        LockMazeBase maze = Scene<LockMazeBase>("Maze");
        maze.m_NeedToSet = true;
        maze.m_SetItemName = "M7Yin";
        maze.m_SetFloatingTextId = "2005";
        maze.m_OpreationName = "Maze";
        maze.m_ColDount = 1;
        // The blank child Boot made for m_SetTrigger gets a Button so that its onClick can be
        // invoked.
        maze.m_SetTrigger.gameObject.AddComponent<Button>();
        maze.Init();
        bag.GetItem(GameDataManager.GetItemInfo("M7Yin"));
        bag.GetItem(GameDataManager.GetItemInfo("M7Yang"));
        // With nothing selected, tip 2005 is shown and M7Yin stays in the bag.
        maze.m_SetTrigger.GetComponent<Button>().onClick.Invoke();
        Assert.True(bag.hasItemByName("M7Yin"));
        Assert.Equal(Text("2005"), UIRoot.Instance.m_TopText.text);
        Click(Slot("M7Yin"));
        // With M7Yin selected, the trigger uses it up, clears the selection and saves the
        // operation name with SetItem added to it.
        maze.m_SetTrigger.GetComponent<Button>().onClick.Invoke();
        Assert.False(bag.hasItemByName("M7Yin"));
        Assert.Null(bag.m_SelectedItem);
        Assert.Equal(new[] { "M7Yang" }, GameDataManager.m_BagData);
        Assert.True(GameDataManager.GetOpreationData("MazeSetItem"));

        // DeleteItem removes the item from both the bag and m_BagData.
        bag.DeleteItem("M7Yang");
        Assert.False(bag.hasItemByName("M7Yang"));
        Assert.Empty(GameDataManager.m_BagData);
        Assert.Empty(Errors);
    }

    [Fact]
    public void Chat()
    {
        Launch();
        List<string> done = new List<string>();
        Window_Chat chat = Window_Chat.GetWindow().StartChat("1", done.Add, true);
        Run(0.1f);
        Assert.True(chat.gameObject.activeSelf);
        // The first speaker, 3002, is in name slot 0, and after 0.1 seconds the line is not yet
        // complete.
        Assert.Equal(Text("3002"), chat.m_ChNameTexts[0].text);
        Assert.NotEqual(Text("10011"), chat.m_ContentText.text);
        // The first tap completes the line; the second moves on to the next line, which is
        // complete within two seconds.
        chat.Btn_ContentClick();
        Assert.Equal(Text("10011"), chat.m_ContentText.text);
        chat.Btn_ContentClick();
        Run(2f);
        Assert.Equal(Text("10012"), chat.m_ContentText.text);
        // The second speaker takes the other name slot in white, and the first portrait is dimmed
        // to 0.2 grey.
        Assert.Equal(Text("3001"), chat.m_ChNameTexts[1].text);
        Assert.Equal(Color.white, chat.m_ChNameTexts[1].color);
        Assert.Equal(new Color(0.2f, 0.2f, 0.2f, 1f), chat.m_ChImages[0].color);
        Assert.Empty(done);
        // Tapping past the last line closes the window, calls done with 1 and saves 1 as a flag.
        chat.Btn_ContentClick();
        Assert.False(chat.gameObject.activeSelf);
        Assert.Equal(new[] { "1" }, done);
        Assert.True(GameDataManager.GetOpreationData("1"));

        // An unknown paragraph returns null, still calls done with its id, and logs an error
        // naming it.
        Assert.Null(Window_Chat.GetWindow().StartChat("999", done.Add, true));
        Assert.Equal("999", done[1]);
        Assert.False(chat.gameObject.activeSelf);
        Assert.Contains(Errors, e => e.Contains("999"));

        // Ya: is put before the first line only.
        Window_Chat.GetWindow().StartChat("Ya: ", "1");
        Run(3f);
        Assert.Equal("Ya: " + Text("10011"), chat.m_ContentText.text);
        chat.Btn_ContentClick();
        Run(3f);
        Assert.Equal(Text("10012"), chat.m_ContentText.text);
    }

    [Fact]
    public void ChargeAndLockChat()
    {
        Launch();
        ComponentChargeChat charge = Scene<ComponentChargeChat>("Phone");
        charge.m_ParagraphId = "3";
        charge.gameObject.SetActive(true);
        Window_Chat chat = Window_Chat.GetWindow();
        // Two passes show that paragraph 3 opens on every tap, not just the first.
        for (int i = 0; i < 2; i++)
        {
            chat.Close();
            Click(charge);
            Run(2f);
            Assert.True(chat.gameObject.activeSelf);
            Assert.Equal(Text("10031"), chat.m_ContentText.text);
            chat.Btn_ContentClick();
            Assert.False(chat.gameObject.activeSelf);
        }

        LockBase lk = Scene<LockBase>("Lock");
        ComponentLockChat lockChat = Scene<ComponentLockChat>("LockChat");
        lockChat.m_Lock = lk;
        lockChat.m_ParagraphId = "4";
        lockChat.gameObject.SetActive(true);
        Run(0.5f);
        Assert.False(chat.gameObject.activeSelf);
        // After LockOpen, paragraph 4 opens within two seconds and the component disables itself.
        lk.LockOpen();
        Run(2f);
        Assert.True(chat.gameObject.activeSelf);
        Assert.Equal(Text("10041"), chat.m_ContentText.text);
        Assert.False(lockChat.enabled);
        Assert.Empty(Errors);
    }

    [Fact]
    public void StoryPages()
    {
        Launch();
        // Page i uses text id 2027 + i, so PlayStory gets 2027 and PlayStory5 gets 2031.
        Type[] pages = { typeof(PlayStory), typeof(PlayStory2), typeof(PlayStory3), typeof(PlayStory4), typeof(PlayStory5) };
        for (int i = 0; i < pages.Length; i++)
        {
            string text = Text((2027 + i).ToString());
            GameObject go = Boot.Build(pages[i].Name, typeof(Text), pages[i]);
            go.transform.SetParent(MissionManager.Instance.m_MissionNow.transform, false);
            go.SetActive(true);
            Text t = go.GetComponent<Text>();
            Assert.Equal(string.Empty, t.text);
            // GoStory shows the BtnBack child Boot made and saves the page's type name as a flag.
            EngineHost.Send(go, "GoStory");
            Assert.True(go.transform.Find("BtnBack").gameObject.activeSelf);
            Assert.True(GameDataManager.GetOpreationData(pages[i].Name));
            // At 2.5 seconds the text is only partly shown; by 5.1 seconds in all it is the full
            // page.
            Run(2.5f);
            Assert.NotEqual(text, t.text);
            Assert.NotEqual(string.Empty, t.text);
            Run(2.6f);
            Assert.Equal(text, t.text);
            // A copy that is cleared and then re-enabled shows the full text straight away.
            GameObject again = UnityEngine.Object.Instantiate(go);
            again.SetActive(false);
            again.GetComponent<Text>().text = string.Empty;
            again.SetActive(true);
            Assert.Equal(text, again.GetComponent<Text>().text);
        }
        Assert.Empty(Errors);
    }

    [Fact]
    public void TopTips()
    {
        Launch();
        UIRoot root = UIRoot.Instance;
        // Tip 2005 shows in the top bar, and the bar hides again within 2.1 seconds.
        Scene<M1ShowTop>("M1").M1BtnTop();
        Assert.True(root.m_TopImage.gameObject.activeInHierarchy);
        Assert.Equal(Text("2005"), root.m_TopText.text);
        Run(2.1f);
        Assert.False(root.m_TopImage.gameObject.activeInHierarchy);
        ComponentFloatingText floating = Scene<ComponentFloatingText>("Floating");
        floating.m_TextId = "2024";
        Click(floating);
        Assert.Equal(Text("2024"), root.m_TopText.text);
        Scene<M4ShopTop>("M4").M4BtnTop1();
        Assert.Equal(Text("2011"), root.m_TopText.text);
        Scene<M7ShowTop>("M7").M7BtnTop1();
        Assert.Equal(Text("2020"), root.m_TopText.text);
        Assert.False(root.m_TopItemIcon.enabled);
        // ShowTopItem shows the item's sprite in the bar with an empty text.
        root.ShowTopItem("M3Match");
        Assert.True(root.m_TopItemIcon.enabled);
        Assert.Equal("M3Match", root.m_TopItemIcon.sprite.name);
        Assert.Equal(string.Empty, root.m_TopText.text);
        Assert.True(root.m_TopImage.gameObject.activeInHierarchy);

        AudioSource effect = SoundManager.Instance.m_ASEffect;
        M3RiverSound river = Scene<M3RiverSound>("River");
        // The river sound loops on the effect source; stopping it leaves the button clip there,
        // not looping.
        river.PlayRiverMusic();
        Assert.True(effect.loop && effect.isPlaying);
        Assert.Equal("river", effect.clip.name);
        river.StopRiverMusic();
        Assert.False(effect.loop);
        Assert.Equal("button", effect.clip.name);
        M7ShoesSound shoes = Scene<M7ShoesSound>("Shoes");
        shoes.gameObject.SetActive(true);
        Assert.True(effect.loop);
        Assert.Equal("jump", effect.clip.name);
        shoes.gameObject.SetActive(false);
        Assert.False(effect.loop);
        // Wood is saved before M2ShowTop is enabled, and enabling it then loops ignition.
        GameDataManager.SaveOperationData("Wood");
        Scene<M2ShowTop>("M2").gameObject.SetActive(true);
        Assert.True(effect.loop);
        Assert.Equal("ignition", effect.clip.name);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ClickOperation()
    {
        Launch();
        Window_Bag bag = Bag();
        River river = Scene<River>("RiverOp", typeof(Image));
        RectTransform boat = (RectTransform)river.waggle.transform;
        river.m_AnimInfos1 = new[] { new AnimationInfo1 { m_AnimType1 = AnimType.Move, m_Trans = boat, m_Value = new Vector3(100, 0, 0) } };
        river.m_OpreationName = "RiverOp";
        river.m_NeedSelectItemName = "M3Match";
        river.m_FailedTopTextId = "2005";
        river.m_GetItemNames = new[] { "M7Yin" };
        river.m_DeleteItemNames = new[] { "M3Match" };
        int events = 0;
        river.m_Event.AddListener(() => events++);
        river.gameObject.SetActive(true);
        river.Init();
        bag.GetItem(GameDataManager.GetItemInfo("M3Match"));
        // With M3Match not selected, the tap only shows the failed tip, and the boat stays at 0.
        Click(river);
        Assert.Equal(Text("2005"), UIRoot.Instance.m_TopText.text);
        Assert.Equal(0f, boat.anchoredPosition.x);

        Click(Slot("M3Match"));
        Click(river);
        // By 1.1 seconds the move has finished, the flag is saved, m_Event has fired once and
        // waggle has played once; the items change half a second later.
        Run(1.1f);
        Assert.Equal(100f, boat.anchoredPosition.x);
        Assert.True(GameDataManager.GetOpreationData("RiverOp"));
        Assert.Equal(1, events);
        Assert.Equal(1, river.waggle.playCount);
        Assert.True(bag.hasItemByName("M3Match"));
        Run(0.5f);
        Assert.True(bag.hasItemByName("M7Yin"));
        Assert.False(bag.hasItemByName("M3Match"));
        Assert.Equal(new[] { "M7Yin" }, GameDataManager.m_BagData);

        // With no item needed and m_CanRewind set, the next tap runs the operation backwards: the
        // boat returns to 0, the bag holds M3Match again, and FlipTween's "0" makes the flag read
        // false.
        river.m_NeedSelectItemName = string.Empty;
        river.m_CanRewind = true;
        Click(river);
        Run(1.1f);
        Assert.Equal(0f, boat.anchoredPosition.x);
        Assert.Equal(new[] { "M3Match" }, GameDataManager.m_BagData);
        Assert.False(GameDataManager.GetOpreationData("RiverOp"));
        Click(river);
        Run(1.6f);
        Assert.True(GameDataManager.GetOpreationData("RiverOp"));

        Launch();
        Window<Window_Start>(WindowName.Window_Start).Btn_OpenMissionPanel();
        BreakM1FenceOperAnim fence = Scene<BreakM1FenceOperAnim>("Fence", typeof(Image));
        M1BgBlink blink = Scene<M1BgBlink>("BtnBorad");
        blink.gameObject.SetActive(true);
        fence.m_AnimInfos1 = new[] { new AnimationInfo1 { m_AnimType1 = AnimType.Move, m_Trans = blink.m_ImageBg1.rectTransform, m_Value = new Vector3(50, 0, 0) } };
        fence.m_OpreationName = "RiverOp";
        fence.gameObject.SetActive(true);
        fence.Init();
        // Finishing the fence's move shifts the blink background by 50 and saves PlayBlink.
        Click(fence);
        Run(1.1f);
        Assert.Equal(50f, blink.m_ImageBg1.rectTransform.anchoredPosition.x);
        Assert.True(GameDataManager.GetOpreationData("PlayBlink"));
        Assert.Empty(Errors);
    }
}
