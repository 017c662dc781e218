/*
 * Plays the Stage01 scene with taps as a player would and checks each stage mechanic in its own
 * test: the view arrows, close-ups and their stack, tap locks, items and their slots, the
 * joystick, the menu with hints, the escape door with its clear screen, and the ad calls on pause
 * and on close-ups. Each test calls Start from the GameTest base, which loads the stage and
 * advances two seconds. It then taps objects by name and reads state back through the manager M,
 * Session and the slot sprites. Tap fails the test on any refused tap, so Program.Tap is called
 * directly wherever a refusal is the expected result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EscapeSystem;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// ステージの中の仕組み (DESIGN の 5–11) を Stage01 のシーンでプレイヤーと同じくタップで動かす
public class FrameworkTests : GameTest
{
    // 表示中のアップ画面 (無ければ "-")
    static string Open { get { return M.GetUpScreen.IsUp ? M.GetUpScreen.GetUpScreenName : "-"; } }

    /// <summary>
    /// True while the close-up object registered under this tag is active; with stacked close-ups
    /// only the top one is expected to be, as the stack test checks.
    /// </summary>
    static bool UpShown(string upobjtag) { return M.GetUpScreen.GetUpObj(upobjtag).IsActive; }

    // 右の矢印で視点を合わせる
    static void View(string view) { while (M.GetBgObj.GetBgName != view) Tap("RightArrow"); }

    /// <summary>
    /// Finds the sprite named "Slot" + n, so Slot(1) reads "Slot1", and gives its sprite's name, or
    /// null for an empty slot; First throws if no such slot object exists.
    /// </summary>
    static string Slot(int n) { var s = Object.FindObjectsOfType<UI2DSprite>().First(x => x.name == "Slot" + n).sprite2D; return s != null ? s.name : null; }

    /// <summary>
    /// An item counts as selected while Session holds true under its close-up tag, such as "ドアの鍵".
    /// </summary>
    static bool Selected(string tag) { return Session.GetBoolean(tag); }

    // アニメーションイベントを数える
    class Probe : MonoBehaviour { public int hits; void Hit() { hits++; } }

    [Fact]
    public void Arrows_LoopThroughTheViews_BgMoveReachesTheDoorsHalfOpenWait()
    {
        Start("Stage01");
        var door = M.GetBgObj.GetBgObjEvent("01", "脱出ドア");
        var probe = door.gameObject.AddComponent<Probe>();
        // Adds an event that calls Hit 0.1 s into the door's "半開き(待機)" state, so probe.hits counts
        // how often the door reaches that state; Run(1f) below advances one second before any
        // arrow is tapped.
        door.GetComponent<Animator>().SetState("半開き(待機)", 0.1f, new AnimationEvent { functionName = "Hit" });
        M.GetComponent<ObjReferenceGroup>().GetEscapeDoor.SetHalfOpen(null);
        UnityHost.Run(1f);

        var views = new List<string>();
        foreach (var arrow in new[] { "RightArrow", "RightArrow", "RightArrow", "RightArrow", "LeftArrow" })
        {
            Tap(arrow);
            views.Add(M.GetBgObj.GetBgName);
        }
        // The right arrow steps 01 → 02 → 03 → 04 and wraps back to 01; the left arrow from 01
        // wraps to 04.
        Assert.Equal(new[] { "02", "03", "04", "01", "04" }, views);
        Assert.Equal(1, probe.hits);   // 01 に戻った時だけ半開きで待つ
    }

    [Fact]
    public void Arrows_InSelectMode_StopAtTheEnds_AlsoAfterACloseUp()
    {
        // The after callback runs once the UI scene is set up and switches the toolbar's
        // arrowactiontype to Select before play starts.
        Start("Stage01", name => { if (name == "UI") Scenes.Set(Object.FindObjectOfType<UIToolBar>(), "arrowactiontype", ArrowActionType.Select); });
        // Program.Tap is called directly because a refused arrow on the first view is the expected
        // result, and Tap would fail the test.
        Assert.False(Program.Tap("LeftArrow"));
        Tap("RightArrow", "RightArrow", "RightArrow");
        Assert.Equal("04", M.GetBgObj.GetBgName);
        Assert.False(Program.Tap("RightArrow"));
        Tap("ベッド");
        CloseAll();
        // Opening and closing the bed close-up must not lift the stop at view 04.
        Assert.False(Program.Tap("RightArrow"));
        Tap("LeftArrow");
        Assert.Equal("03", M.GetBgObj.GetBgName);
        Tap("RightArrow");
        Assert.Equal("04", M.GetBgObj.GetBgName);
    }

    [Fact]
    public void TappingFurniture_OpensItsCloseUps()
    {
        Start("Stage01");
        foreach (var path in new[] {
            "01 白い棚 白い棚の引き出し(開ける) 白い棚の引き出し(俯瞰)", "02 冷蔵庫", "02 カウンター カウンターの椅子",
            "02 カウンター カウンターの棚", "02 カウンター カウンターのシンク カウンターのシンク(俯瞰)", "02 カウンター カウンターのIH",
            "03 TV", "03 ソファ", "03 絵画 左の絵画", "03 絵画 右の絵画", "03 絵画 中央の絵画 中央の絵画の裏",
            "04 黒い棚", "04 ベッド ベッドの下", "04 ベッド コンセント" })
        {
            // Each path is a view name followed by taps in order, e.g. "04 ベッド ベッドの下" turns to 04,
            // taps the bed, then the part under it; after every tap that name must be the top
            // close-up and visible.
            var taps = path.Split(' ');
            View(taps[0]);
            foreach (var tap in taps.Skip(1))
            {
                Tap(tap);
                Assert.Equal(tap, Open);
                Assert.True(UpShown(tap));
            }
            CloseAll();
        }

        // 家具の参照でコライダーを切ると、その家具はタップを受けない
        var refs = M.GetComponent<ObjReferenceGroup>();
        // The chained assignment switches off IsColl2D on three furniture references at once.
        refs.GetWhiteShelf.IsColl2D = refs.GetRoomTV.IsColl2D = refs.GetSofa.IsColl2D = false;
        View("01");
        Tap("白い棚");
        View("03");
        Tap("TV", "ソファ");
        // Program.Tap still returns true for these names, yet no close-up opens.
        Assert.Equal("-", Open);
    }

    [Fact]
    public void FurnitureParts_FreezerDoorsSofaAndBedCushions()
    {
        Start("Stage01");
        View("02");
        // Opens the fridge close-up, then its upper door.
        Tap("冷蔵庫", "冷蔵庫の上扉(開ける)");
        Assert.False(Shown("冷蔵庫", "冷蔵庫の上扉"));
        Assert.True(Shown("冷蔵庫", "冷蔵庫の上扉(開いてる状態)"));
        Tap("冷蔵庫の下扉(開ける)");   // 両方開くと両開きの絵
        Assert.True(Shown("冷蔵庫", "冷蔵庫の扉(両開き状態)"));
        Assert.False(Shown("冷蔵庫", "冷蔵庫の上扉(開いてる状態)"));
        Assert.False(Shown("冷蔵庫", "冷蔵庫の下扉(開いてる状態)"));
        Tap("冷蔵庫の上扉(開ける)");   // 上を閉じると下だけ開いている
        Assert.True(Shown("冷蔵庫", "冷蔵庫の上扉"));
        Assert.True(Shown("冷蔵庫", "冷蔵庫の下扉(開いてる状態)"));
        Assert.False(Shown("冷蔵庫", "冷蔵庫の扉(両開き状態)"));
        CloseAll();
        Tap("冷蔵庫");                  // 開き直すと扉は閉じた絵
        Assert.True(Shown("冷蔵庫", "冷蔵庫の下扉"));
        Assert.False(Shown("冷蔵庫", "冷蔵庫の下扉(開いてる状態)"));
        CloseAll();

        View("03");
        Tap("ソファ", "ソファのクッション");
        Assert.False(Shown("ソファ", "ソファのクッション"));
        // Tapping the cushion hides it and shows its moved version in the same close-up.
        Assert.True(Shown("ソファ", "クッション(移動した状態)"));
        CloseAll();

        View("04");
        Tap("ベッド", "ベッドのクッション");
        Assert.True(Shown("ベッド", "クッション(上げる)"));
        // While the cushion is raised its IsColl reads false; it turns true again once another
        // close-up is opened below.
        Assert.False(Up("ベッド", "ベッドのクッション").IsColl);
        Tap("ベッドの下");              // 別のアップに行くとクッションは戻る
        Assert.False(Shown("ベッド", "クッション(上げる)"));
        Assert.True(Up("ベッド", "ベッドのクッション").IsColl);
    }

    [Fact]
    public void CloseUps_StackCloseInOrder_SelectShowAndRemove()
    {
        Start("Stage01");
        View("03");
        Tap("絵画", "中央の絵画", "中央の絵画の裏");
        // Three close-ups are stacked, and only the top one, 中央の絵画の裏, stays visible.
        Assert.False(UpShown("絵画"));
        Assert.False(UpShown("中央の絵画"));
        // Each UpClose goes down one level: 中央の絵画の裏 → 中央の絵画 → 絵画 → nothing open.
        Tap("UpClose");
        Assert.Equal("中央の絵画", Open);
        Tap("UpClose");
        Assert.Equal("絵画", Open);
        Tap("UpClose");
        Assert.Equal("-", Open);
        Assert.False(UpShown("絵画"));

        // SelectShow: 重なりの中の一つに戻り、上のものは捨てる
        Tap("絵画", "中央の絵画", "中央の絵画の裏");
        M.GetUpScreen.SelectShow("絵画");
        Assert.Equal("絵画", Open);
        Assert.False(UpShown("中央の絵画の裏"));
        Tap("UpClose");
        Assert.Equal("-", Open);

        // RemoveUpObj: 下のものを重なりから外す。閉じると戻らず全部閉じる
        Tap("絵画", "左の絵画");
        M.GetUpScreen.RemoveUpObj("絵画");
        Tap("UpClose");
        Assert.Equal("-", Open);

        // 重なりに無いタグの SelectShow は全部閉じる
        Tap("絵画", "右の絵画");
        M.GetUpScreen.SelectShow("TV");
        Assert.Equal("-", Open);
        Assert.False(UpShown("右の絵画"));
        Tap("ソファ");                  // 部屋のタップが戻る
        Assert.Equal("ソファ", Open);
    }

    [Fact]
    public void TapLocks_CloseUpBlocksTheRoom_EventLockBlocksBoth()
    {
        Start("Stage01");
        // Gives the key without opening its close-up, so Slot1 has an item to select while taps
        // are locked.
        M.GetItem.ItemGet("St1_Item_Key", "ドアの鍵");
        View("03");
        Tap("TV", "ソファ");            // ソファはアップの下: 届かない
        Assert.Equal("TV", Open);
        CloseAll();

        Tap("絵画");
        // Under EventLock(ToolBarType.All) the close-up part and the slot still accept the taps,
        // but the open close-up and the selection stay unchanged, and UpClose is refused outright.
        M.EventLock(ToolBarType.All);
        Tap("左の絵画", "Slot1");
        Assert.Equal("絵画", Open);
        Assert.False(Selected("ドアの鍵"));
        Assert.False(Program.Tap("UpClose"));
        // Passing false lifts the lock, and close-up and room taps work again.
        M.EventLock(ToolBarType.All, false);
        Tap("左の絵画");
        Assert.Equal("左の絵画", Open);
        CloseAll();
        Tap("ソファ");
        Assert.Equal("ソファ", Open);
    }

    [Fact]
    public void Items_GetSelectShowUseAndDeselect()
    {
        Start("Stage01");
        View("02");
        Tap("カウンター", "グラス(鍵入り)", "鍵");   // 鍵は取ると選ばれてアップが出る
        Assert.Equal("ドアの鍵", Open);
        Assert.Equal("St1_Item_Key", Slot(1));
        Assert.True(Selected("ドアの鍵"));
        // Closing the key's close-up also clears its selection.
        CloseAll();
        Assert.False(Selected("ドアの鍵"));

        // The first tap on a slot only selects its item; a second tap on the selected slot opens
        // the item's close-up.
        Tap("Slot1");
        Assert.True(Selected("ドアの鍵"));
        Assert.Equal("-", Open);
        Tap("Slot1");
        Assert.Equal("ドアの鍵", Open);
        // ItemUsedToFrame clears the selection but leaves the item in its slot; ItemTexChange then
        // swaps only the slot picture, and ItemUsed removes the item, leaving Slot1 empty (null).
        M.GetItem.ItemUsedToFrame("ドアの鍵");
        Assert.False(Selected("ドアの鍵"));
        Assert.Equal("St1_Item_Key", Slot(1));
        M.GetItem.ItemTexChange("St1_Item_Key2", "ドアの鍵");
        Assert.Equal("St1_Item_Key2", Slot(1));
        M.GetItem.ItemUsed("ドアの鍵");
        Assert.Empty(M.GetItem.Items);
        Assert.Null(Slot(1));
    }

    [Fact]
    public void ItemSlots_SelectOneAtATime_IgnoreEmptyTaps()
    {
        Start("Stage01");
        M.GetItem.ItemGet("A", "ドアの鍵");
        M.GetItem.ItemGet("B", "グラス");
        M.GetItem.ItemGet("A2", "ドアの鍵");   // 持っているものは絵だけ変わる
        Assert.Equal(new[] { "ドアの鍵", "グラス" }, M.GetItem.Items.Select(i => i.UpObjTag));
        Assert.Equal("A2", Slot(1));

        // Slot3 is empty and its tap changes nothing; tapping Slot2 after Slot1 moves the
        // selection, so only one item is selected at a time.
        Tap("Slot1", "Slot2", "Slot3");
        Assert.False(Selected("ドアの鍵"));
        Assert.True(Selected("グラス"));
        Assert.Equal("-", Open);
        Tap("Slot2");
        Assert.Equal("グラス", Open);
    }

    // ジョイスティックを押して右上へ動かし、動かした 1 フレームと押したままの 4 フレーム回してから離す
    static void Drag() { Program.Execute("drag JoyStickBg 200 200 0.06", TextWriter.Null); }

    [Fact]
    public void Joystick_RotatesTheItemCloseUpOnItsAxes()
    {
        Start("Stage01");
        var stick = M.GetUIManager.ToolBar.Bottombar.JoyStick;
        // The third argument true makes the key start selected, so one Slot1 tap opens its
        // close-up; the door test, which omits it, taps Slot1 first to select.
        M.GetItem.ItemGet("St1_Item_Key", "ドアの鍵", true);
        Assert.False(stick.IsActive);
        Tap("Slot1");
        // The joystick shows only while the item close-up is open.
        Assert.True(stick.IsActive);
        var key = M.GetUpScreen.GetUpObj("ドアの鍵");
        Drag();
        // The drag points up and right at 45°, so each axis gets 6° × sin45° ≈ 4.24° per frame;
        // five frames give about 21.2°, inside 20–22.
        var e = key.LocalRotation.eulerAngles;
        Assert.InRange(e.x, 20f, 22f);   // 上下は X 軸のまわり (5 × 6° × sin45°)
        Assert.InRange(e.y, 20f, 22f);   // 左右は Y 軸のまわり

        // With roteaxis set to X, the checks below expect the X angle to stay 0 while the Y angle
        // still turns about 21°.
        key.roteaxis = UpObj.RoteAxis.X;
        CloseAll();
        Assert.False(stick.IsActive);
        // Slot1 is tapped twice because CloseAll cleared the selection: the first tap selects, the
        // second opens.
        Tap("Slot1", "Slot1");          // 開き直すと向きは戻る
        Drag();
        e = key.LocalRotation.eulerAngles;
        Assert.Equal(0f, e.x, 3);
        Assert.InRange(e.y, 20f, 22f);
    }

    /// <summary>
    /// Reads the text of the UILabel named HintText; First throws if no such label is found.
    /// </summary>
    static string HintLabel { get { return Object.FindObjectsOfType<UILabel>().First(l => l.name == "HintText").text; } }

    [Fact]
    public void Menu_OpensBlockingTaps_ShowsThisStagesHintAndAnswer_Closes()
    {
        Start("Stage01");
        // Row "01" of HintText.txt is this stage's tab-separated line: column 1 holds the hint and
        // column 2 the answer.
        var texts = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "Resources", "HintText.txt")).First(l => l.StartsWith("01\t")).Split('\t');
        var menu = M.GetUIManager.GetMenu;
        Tap("Home");
        Assert.True(menu.IsActive);
        // While the menu is open the arrow is refused, and a furniture tap is accepted but opens
        // nothing.
        Assert.False(Program.Tap("RightArrow"));
        Tap("白い棚");
        Assert.Equal("-", Open);

        Tap("Hint");
        Assert.Equal(texts[1], HintLabel);
        Tap("Answer");
        Assert.Equal(texts[2], HintLabel);
        Tap("Back");                    // 答え → ヒント
        Assert.Equal(texts[1], HintLabel);
        Tap("Back", "Back");            // ヒント → メニュー → 閉じる
        Assert.False(menu.IsActive);
        Tap("白い棚");
        Assert.Equal("白い棚", Open);
    }

    [Theory]
    [InlineData("Home MenuHome", "Home")]
    [InlineData("Select", "Select")]
    public void MenuAndTopBar_LoadTheirScenes(string taps, string scene)
    {
        Start("Stage01");
        // The taps are split on spaces, so "Home MenuHome" taps Home, then MenuHome in the menu;
        // Run(2f) gives the scene load time.
        Tap(taps.Split(' '));
        UnityHost.Run(2f);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Door_OpensWithTheSelectedKeyToTheClearScreen()
    {
        Start("Stage01");
        var clear = M.GetUIManager.GetStageClear;
        M.GetItem.ItemGet("St1_Item_Key", "ドアの鍵");
        // Slot1 selects the key and the door tap uses it, so the inventory is already empty on the
        // next line.
        Tap("Slot1", "脱出ドア");
        Assert.Empty(M.GetItem.Items);
        Assert.False(Program.Tap("RightArrow"));   // 開く間はツールバーが消える
        Assert.False(clear.IsClear);
        // The clear screen is expected only after the door has run for a second.
        UnityHost.Run(1f);
        Assert.True(clear.IsClear);
        Assert.Equal("ステージクリア", M.GetBgObj.GetBgName);
        // Clearing stage 1 sets stage 2 unlocked and stage 1 cleared in PlayerPrefs, and logs one
        // server report.
        Assert.Equal(1, PlayerPrefs.GetInt("ステージ2_解放"));
        Assert.Equal(1, PlayerPrefs.GetInt("ステージ1_クリア"));
        Assert.Contains("ActTransmission.LogToServer clearstage=1", ServiceLog.Calls);
    }

    [Theory]
    [InlineData("ClearHome", "Home")]
    [InlineData("Retry", "Stage01")]
    [InlineData("Next", null)]
    public void ClearScreenButtons_LoadTheirScene(string button, string scene)
    {
        Start("Stage01");
        // A null row stands for the next stage, whose name comes from
        // SceneMerge.NextStageSceneName.
        scene = scene ?? SceneMerge.NextStageSceneName();
        // The key starts selected, so one door tap opens the door, and two seconds bring up the
        // clear screen before the button is tapped.
        M.GetItem.ItemGet("St1_Item_Key", "ドアの鍵", true);
        Tap("脱出ドア");
        UnityHost.Run(2f);
        Tap(button);
        UnityHost.Run(2f);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        // Retry reloads Stage01, and the fresh stage must start without the clear screen.
        if (scene == "Stage01") Assert.False(M.GetUIManager.GetStageClear.IsClear);
    }

    [Fact]
    public void PauseResume_ShowsTheFullScreenAd_BannersSwitchWithCloseUps()
    {
        Start("Stage01");
        ServiceLog.Calls.Clear();
        UnityHost.Pause(false);         // 止まっていないのに再開: 何もしない
        UnityHost.Pause(true);
        UnityHost.Pause(false);
        // One pause followed by one resume logs exactly one full-screen ad call.
        Assert.Equal(new[] { "AdManager.FullScreenAdShow" }, ServiceLog.Calls);

        ServiceLog.Calls.Clear();
        Tap("白い棚", "白い棚の引き出し(開ける)");
        // Both taps together log exactly these two calls, hide before show; closing everything
        // swaps the banners back in the same order.
        Assert.Equal(new[] { "AdManager.BannerHide 下段バナー", "AdManager.BannerShow アップ画面下段バナー" }, ServiceLog.Calls);
        ServiceLog.Calls.Clear();
        CloseAll();
        Assert.Equal(new[] { "AdManager.BannerHide アップ画面下段バナー", "AdManager.BannerShow 下段バナー" }, ServiceLog.Calls);
    }
}
