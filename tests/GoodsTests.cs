/*
 * Drives the hut's exclusive goods end to end against the in-process server. Build wires a room of
 * tappable items, a goods panel and a three-slot ranking by hand, seeds each item's likes on the
 * server, and waits for the first ranking to be drawn. Each test then taps items and likes them
 * through either the popup or the hut panel. It reads the outcome back through Ranking, Marked and
 * the server's stored items. GlobalConst flags are shared by every scene test, so Build sets them
 * before use and Dispose resets them afterwards.
 */
using System.Linq;
using Server;
using UnityEngine;
using Xunit;

/// <summary>H4: the hut's exclusive goods, their panel, likes and the ranking.</summary>
public class GoodsTests : SceneTest
{
    /// <summary>
    /// Two groups of goods, read by the controller from its TextAsset. The expectations below show
    /// Description on a locked item's panel, TakedDes on an unlocked one, and PicPath as the
    /// resource key for the panel picture.
    /// </summary>
    const string Json = @"[[{""ObjectName"":""Hat_A"",""GoodsName"":""帽子"",""Description"":""hat"",""TakedDes"":""hat taken"",""PicPath"":""Goods/hat"",""GoodsSpriteName"":""hat""},
{""ObjectName"":""Bag_A"",""GoodsName"":""包"",""Description"":""bag"",""TakedDes"":""bag taken"",""PicPath"":""Goods/bag"",""GoodsSpriteName"":""bag""}],
[{""ObjectName"":""Cup_A"",""GoodsName"":""杯子"",""Description"":""cup"",""TakedDes"":""cup taken"",""PicPath"":""Goods/cup"",""GoodsSpriteName"":""cup""}]]";

    UserMeta meta;
    ExclusiveGoodsController ctrl;
    GoodsPanel panel;
    ExclusiveGoodsRangeComponent range;

    /// <summary>Logged in; the room with Hat_A, Bag_A (unlocked), Cup_A and their _B twins; the hut UI's GoodsPanel
    /// with its ranking; the server holding the given (likes, shown likes) per item; waits for the first ranking.</summary>
    void Build(int hat, int hatShown, int bag, int cup)
    {
        Launch();
        meta = StoreUser();
        // The expected rankings show ShowLikes where it is nonzero and Likes otherwise: with
        // Build(3, 100, 100, 1) the hat shows 100, not 3. Status 1 marks the bag as the unlocked
        // item.
        ServerState.Items["1"] = new[] {
            new HutItem { Code = "Hat_A", Likes = hat, ShowLikes = hatShown },
            new HutItem { Code = "Bag_A", Likes = bag, Status = 1 },
            new HutItem { Code = "Cup_A", Likes = cup } }.ToList();
        // HouseID is cleared here and given the room's id only after the scene has run three
        // frames, at the end of Build.
        GlobalConst.HouseID = "";
        GlobalConst.UIIsShow = GlobalConst.RangingFreshFlag = false;

        // Root creates its objects inactive, so the components added below do not start until the
        // room and UI are switched on, after every field is wired.
        var room = Root("Room");
        var goods = Child(Child(room, "InOutObj"), "ExclusiveGoods");
        // Each item exists twice. The _A copy in the first group is the tappable one, with a
        // SpectrumController. The _B copy in the second group is the one expected to become
        // visible once the liked item is closed.
        GameObject a = Child(goods, "Room8_XingLiXiang_A"), b = Child(goods, "Room8_XingLi_B");
        foreach (var n in new[] { "Hat", "Bag", "Cup" })
        {
            Child(a, n + "_A").AddComponent<SpectrumController>();
            Child(b, n + "_B");
        }
        ctrl = goods.AddComponent<ExclusiveGoodsController>();
        ctrl.Json = new TextAsset(Json);
        ctrl.TakedHighlightColor = Color.red;

        // The popup prefab shown for a tapped item; its fields mirror the hut panel's own, so both
        // like paths can be checked the same way.
        var prefab = Resources.NewPrefab("Hut/ExcGoodsPanel");
        GameObject des = Child(prefab, "Des"), pic = Child(prefab, "Pic"), count = Child(prefab, "Count"), mask = Child(prefab, "Mask");
        var v1 = prefab.AddComponent<GoodsPanelV1>();
        v1.desUI = des.AddComponent<UILabel>();
        v1.goodsPic = pic.AddComponent<UITexture>();
        v1.curLikeCount = count.AddComponent<UILabel>();
        v1.maskUI = mask.AddComponent<UISprite>();
        v1.ZanT = Child(prefab, "Zan");
        v1.ZanT.SetActive(false);

        var ui = Root("GoodsPanel");
        panel = ui.AddComponent<GoodsPanel>();
        ui.AddComponent<AudioSource>();
        panel.desUI = Child(ui, "Des").AddComponent<UILabel>();
        panel.goodsPic = Child(ui, "Pic").AddComponent<UITexture>();
        panel.curLikeCount = Child(ui, "Count").AddComponent<UILabel>();
        panel.maskUI = Child(ui, "Mask").AddComponent<UISprite>();
        panel.goodsConentTP = Child(ui, "Content").AddComponent<TweenPosition>();
        panel.goodsConentTP.enabled = false;
        panel.ZanT = Child(ui, "Zan");
        panel.ExcGoodsPanel = prefab;
        var rank = Child(ui, "Ranging");
        range = rank.AddComponent<ExclusiveGoodsRangeComponent>();
        range.ContentTweenTrans = rank.AddComponent<TweenTransform>();
        range.ContentTweenTrans.duration = 0.4f;
        range.ContentTweenTrans.enabled = false;
        range.CloseBtn = Child(rank, "Close");
        range.CloseBtn.SetActive(false);
        range.OpenBtn = Child(rank, "Open");
        range.ContentIsOpen = false;
        // Three ranking slots, each with a slider for the bar, a label for the count, a sprite for
        // the item, and a RankChanggeBg whose Bg child is the highlight Marked reads.
        for (int i = 0; i < 3; i++)
        {
            var bar = Child(rank, "Bar" + i);
            panel.RangingUIList.Add(bar.AddComponent<UISlider>());
            var bg = bar.AddComponent<RankChanggeBg>();
            bg.frontcolor = Child(bar, "Front");
            bg.frontcolor.AddComponent<UISprite>().color = Color.blue;
            bg.bg = Child(bar, "Bg");
            bg.bg.SetActive(false);
            panel.RangingLabelList.Add(Child(bar, "Label").AddComponent<UILabel>());
            panel.RangingSpriteList.Add(Child(bar, "Icon").AddComponent<UISprite>());
        }
        ctrl.GoodsUI = panel;

        room.SetActive(true);
        ui.SetActive(true);
        PlayerLoop.Frames(3);
        GlobalConst.HouseID = "1";
        // The last slot receiving a sprite name shows that all three slots have been filled.
        Until(() => panel.RangingSpriteList[2].spriteName != null);
    }

    public override void Dispose()
    {
        // Resets the shared globals so the next test's Build starts from the same state, whatever
        // this test left behind.
        GlobalConst.HouseID = "";
        GlobalConst.UIIsShow = GlobalConst.RangingFreshFlag = false;
        base.Dispose();
    }

    static GameObject Root(string name) { return Child(null, name, false); }

    static GameObject Item(string name) { return GameObject.Find("/Room/InOutObj/ExclusiveGoods/Room8_XingLiXiang_A/" + name); }

    /// <summary>The ranking as shown: sprite:count:bar per slot, top first.</summary>
    string Ranking()
    {
        // Slots joined top first as sprite:count:bar, with the bar rounded to two decimals; in
        // every expectation a count of 0 still shows a 0.01 bar.
        return string.Join(" ", Enumerable.Range(0, 3).Select(i =>
            panel.RangingSpriteList[i].spriteName + ":" + panel.RangingLabelList[i].text + ":" + panel.RangingUIList[i].value.ToString("0.##")));
    }

    /// <summary>
    /// True while the slot's background highlight is on; the tests use it to find the slot holding
    /// the item just liked.
    /// </summary>
    bool Marked(int slot) { return panel.RangingUIList[slot].GetComponent<RankChanggeBg>().bg.activeSelf; }

    static HutItem OnServer(string code) { return ServerState.ItemsOf("1").Find(i => i.Code == code); }

    static GoodsPanelV1 Open(string item)
    {
        // Taps the item as a mouse press would, then returns the popup from the newest dialog,
        // assuming the tap queued one.
        Item(item).SendMessage("OnMouseDown");
        return dialogmanager.Instance.dialogQueue.Last().go.GetComponent<GoodsPanelV1>();
    }

    [Fact]
    public void RankingOpenLikeAndCloseTheUnlockedItem()
    {
        Build(3, 100, 100, 1);
        // Hat and bag tie at 100 and the hat is listed first; the cup's 1 against a top of 100
        // gives a 0.02 bar.
        Assert.Equal("hat:100:1 bag:100:1 cup:1:0.02", Ranking());
        // Only the unlocked bag flashes in TakedHighlightColor; the locked hat keeps white.
        Assert.Equal(Color.red, Item("Bag_A").GetComponent<HighlightableObject>().flashingColorMax);
        Assert.Equal(Color.white, Item("Hat_A").GetComponent<HighlightableObject>().flashingColorMax);

        var pic = new Texture2D(2, 2);
        Resources.Add("Goods/bag", pic);
        var bag = Item("Bag_A");
        var v1 = Open("Bag_A");
        Assert.Equal("bag taken", v1.desUI.text);
        Assert.Equal("100", v1.curLikeCount.text);
        Assert.Same(pic, v1.goodsPic.mainTexture);

        v1.GoodsLike();
        // Liking adds one both on the server and in the popup, leaves only the popup in the dialog
        // queue, and opens the ranking by itself.
        Until(() => v1.curLikeCount.text == "101" && dialogmanager.Instance.QueueCount() == 1 && range.ContentIsOpen);
        Assert.Equal(101, OnServer("Bag_A").Likes);
        // The bag's 101 now leads, and the hat's 100 over 101 rounds to 0.99.
        Assert.Equal("bag:101:1 hat:100:0.99 cup:1:0.02", Ranking());
        Assert.True(Marked(0) && v1.ZanT.activeSelf && GlobalConst.RangingFreshFlag);

        // Closing hides the liked _A item, shows its _B twin and closes the ranking, which clears
        // the slot mark, the refresh flag and the bar colour.
        v1.CloseGoodsUI();
        Until(() => !range.ContentIsOpen && !v1);
        Assert.False(Marked(0) || GlobalConst.RangingFreshFlag);
        Assert.Equal(Color.blue, panel.RangingUIList[0].GetComponent<RankChanggeBg>().frontcolor.GetComponent<UISprite>().color);
        Assert.False(bag.activeSelf);
        Assert.True(GameObject.Find("/Room/InOutObj/ExclusiveGoods/Room8_XingLi_B/Bag_B").activeSelf);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void LockedItemPanelLikeIgnoredClicksAndTheTimedRefresh()
    {
        Build(3, 100, 0, 0);
        Assert.Equal("hat:100:1 bag:0:0.01 cup:0:0.01", Ranking());

        var v1 = Open("Cup_A");
        // The locked cup opens with its plain Description, and its highlight is turned off while
        // the popup is up.
        Assert.Equal("cup", v1.desUI.text);
        Assert.False(Item("Cup_A").GetComponent<HighlightableObject>().enabled);
        // A tap on another item while the cup's popup is open is ignored: the current item and the
        // queue size stay the same.
        Item("Hat_A").SendMessage("OnMouseDown");
        Assert.Equal("Cup_A", ctrl.curEGM.ObjectName);
        Assert.Equal(1, dialogmanager.Instance.QueueCount());

        // The hut panel's own like button: the cup's 1 moves it above the bag's 0, and slot 1 is
        // marked.
        panel.LikeGoods();
        Until(() => panel.curLikeCount.text == "1");
        Assert.Equal(1, OnServer("Cup_A").Likes);
        Assert.Equal("hat:100:1 cup:1:0.02 bag:0:0.01", Ranking());
        Assert.True(Marked(1));

        // While the ranking is open it refreshes from the server on a timer, seen here within 12
        // seconds. After it closes, 12 more seconds leave the hat's 120 unchanged.
        range.OpenRangUI();
        OnServer("Hat_A").ShowLikes = 120;
        OnServer("Cup_A").ShowLikes = 130;
        Until(() => ctrl.EGoodsModeList[0].Count == 120, 12);
        Assert.Equal("cup:130:1 hat:120:0.92 bag:0:0.01", Ranking());
        range.CloseRangUI();
        OnServer("Hat_A").ShowLikes = 130;
        PlayerLoop.RunUntil(() => false, 12);
        Assert.Equal(120, ctrl.EGoodsModeList[0].Count);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void RefusedLikeShowsTheServersMessage()
    {
        Build(3, 0, 5, 0);
        // The hat has no ShowLikes, so its 3 is shown, and its bar is 3 over the bag's 5, which
        // gives 0.6.
        Assert.Equal("bag:5:1 hat:3:0.6 cup:0:0.01", Ranking());
        var v1 = Open("Hat_A");
        // With the user's tokens cleared on the server, every like request is refused with the
        // server's token message.
        ServerState.UserById(meta.UserID).Tokens.Clear();
        const string refused = "token无效，请重新登录";
        System.Func<int> shown = () => dialogmanager.Instance.GetComponentsInChildren<UILabel>().Count(l => l.text == refused);

        // Each of the two like paths shows the server's message once and leaves the likes, the
        // shown count and the ranking as they were.
        v1.GoodsLike();
        Until(() => shown() == 1 && dialogmanager.Instance.QueueCount() == 1);
        Until(() => shown() == 0);
        panel.LikeGoods();
        Until(() => shown() == 1);
        Assert.Equal("3", v1.curLikeCount.text);
        Assert.Equal(3, OnServer("Hat_A").Likes);
        Assert.Equal("bag:5:1 hat:3:0.6 cup:0:0.01", Ranking());
    }
}
