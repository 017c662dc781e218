/*
 * Plays stages 17–20 from start to clear screen, each with one wrong move, checking inventory,
 * close-up names, lamps and key colliders. Timed steps, such as the rolling ball or the lamp
 * delay, are passed with UnityHost.Run before the next assertion. Keypad stages first clear any
 * digits, then enter a wrong code, wait for the error lamp to go out, and correct it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// ステージ 17–20 を始めからクリア画面まで、プレイヤーと同じタップで遊ぶ (間違いの手を一つずつ)
public class Stage17To20Tests : GameTest
{
    [Fact]
    public void Stage17_VacuumSucksUpBothKeys()
    {
        Start("Stage17");
        Tap("掃除機短(アイテム)");
        CloseAll();
        Tap("LeftArrow", "ベッド", "ベッドの下", "Slot1", "工具箱の鍵(アイテム)");
        // The vacuum removes the toolbox key from under the bed, leaving the door key in view.
        Assert.False(Shown("ベッドの下", "工具箱の鍵(アイテム)"));
        Assert.True(Shown("ベッドの下", "ドアの鍵"));
        Tap("Slot1", "Slot1", "蓋", "閉", "開", "中1");
        CloseAll();
        Tap("RightArrow", "RightArrow", "箱(閉)", "閉まってる");   // 鍵を選ばずに鍵穴: 開かない
        Assert.True(Shown("箱", "閉まってる"));
        // With slot 2 selected, the lock opens. Joining the slot 1 item to the body then leaves
        // only the long vacuum.
        Tap("Slot2", "閉まってる", "アイテム有り", "Slot1", "本体");
        Assert.Equal(new[] { "掃除機長(アイテム)" }, M.GetItem.Items.Select(i => i.UpObjTag));
        Assert.Equal("掃除機長(アイテム)", M.GetUpScreen.GetUpScreenName);
        CloseAll();
        Tap("LeftArrow", "LeftArrow", "ベッド", "ベッドの下", "Slot1", "ドアの鍵", "Slot1", "Slot1", "蓋", "開", "中2");
        CloseAll();
        Tap("RightArrow", "Slot2");
        Escape(17);
    }

    [Fact]
    public void Stage18_BallRollsOverTime_KeypadOpensDoor()
    {
        Start("Stage18");
        Tap("LeftArrow", "黒い棚", "カップ(アイテム)");
        CloseAll();
        // Three trips fill the cup at the sink and pour it into the tube. The last trip leaves the
        // tube close-up open so the ball can be tapped.
        for (int i = 0; i < 3; i++)
        {
            Tap("RightArrow", "RightArrow", "カウンター", "カウンターのシンク", "Slot1", "蛇口");
            CloseAll();
            Tap("LeftArrow", "LeftArrow", "チューブ", "Slot1", "注ぐ");
            if (i < 2) CloseAll();
        }
        Tap("ボール");
        CloseAll();
        Tap("RightArrow", "RightArrow", "Slot1", "カップ(ボール無し)");
        var bottombar = M.GetUIManager.ToolBar.Bottombar;
        Assert.True(Bg("02", "カップ(ボール有り)").IsActive);
        Assert.False(bottombar.IsActive);   // 玉が転がる間は操作できない
        // After seven seconds the ball has left the inventory, but the bar is still disabled until
        // one more second passes.
        UnityHost.Run(7f);
        Assert.False(M.GetItem.Items.Any());
        UnityHost.Run(1f);
        Assert.True(bottombar.IsActive);
        Assert.True(Bg("02", "カップ(ボール無し)").IsActive);
        Assert.Equal("ボール(アイテム)", M.GetUpScreen.GetUpScreenName);
        CloseAll();
        Tap("LeftArrow", "テンキー", "9", "9");
        // Removes the two 9s before entering the code.
        ClearTenkey();
        // 4315 is wrong. Clear drops the 5, so pressing 4 gives 4314.
        Tap("4", "3", "1", "5", "Enter");   // 間違い: エラーランプ、キーは止まる
        Assert.True(Lamp("エラー"));
        // The key colliders are switched off while the lamp is lit.
        Assert.False(Up("テンキー", "4").IsColl);
        UnityHost.Run(0.5f);
        Assert.False(Lamp("エラー"));
        Tap("Clear", "4", "Enter");
        Assert.True(Lamp("成功"));
        Escape(18);
    }

    [Fact]
    public void Stage19_GlassesShowTheCode_ToggleKeypadOpensDoor()
    {
        Start("Stage19");
        Tap("RightArrow", "カウンター", "カウンターの椅子", "3Dメガネ");
        CloseAll();
        Tap("RightArrow", "TV", "Slot1", "メガネ無し");
        Assert.False(Shown("TV", "メガネ無し"));   // メガネで TV の絵が見える
        CloseAll();
        Assert.True(Shown("TV", "メガネ無し"));
        Tap("RightArrow", "RightArrow", "テンキー", "OK");   // 0,0,0,0,0 のまま: エラー
        Assert.True(Lamp("エラー"));
        Assert.False(Up("テンキー", "1").IsColl);
        UnityHost.Run(0.5f);
        // Each key steps its own sprite. Key 0 once gives 1, key 1 five times gives 5, key 2 stays
        // at 0, key 3 twice gives 2 and key 4 four times gives 4. Read together, that is "15024".
        foreach (var (key, times) in new[] { ("0", 1), ("1", 5), ("3", 2), ("4", 4) })
            for (int i = 0; i < times; i++) Tap(key);
        Assert.Equal("15024", string.Concat("01234".Select(k => M.GetUpScreen.GetUpObjComponent<UI2DSprite>("テンキー", k.ToString()).sprite2D.name)));
        Tap("OK");
        Assert.True(Lamp("成功"));
        Escape(19);
    }

    [Fact]
    public void Stage20_KnifeCutsTheFruits_KeypadOpensDoor()
    {
        Start("Stage20");
        Tap("LeftArrow", "黒い棚", "中央");
        CloseAll();
        Tap("RightArrow", "RightArrow", "冷蔵庫", "冷蔵庫の上扉(開ける)", "キウイ(アイテム)");
        CloseAll();
        Tap("カウンター", "カウンターのシンク", "カウンターのシンク(俯瞰)", "レモン(アイテム)", "ナイフ(アイテム)");
        Assert.True(Session.GetBoolean("ナイフ(アイテム)"));   // 取ったナイフは選ばれている
        CloseAll();
        // Each fruit's close-up is opened by tapping its slot twice, then the knife in slot 4 is
        // selected and the fruit cut. The kiwi is cut a second time on its diagonal half, which
        // gives the two halves.
        Tap("Slot1", "Slot1", "Slot4", "通常", "Slot2", "Slot2", "Slot4", "通常", "Slot4", "半分(斜め)", "Slot3", "Slot3", "Slot4", "通常");
        Assert.True(Shown("リンゴ(アイテム)", "半分(斜め)"));
        Assert.True(Shown("キウイ(アイテム)", "半分(2個)"));
        Assert.True(Shown("レモン(アイテム)", "半分(斜め)"));
        Assert.DoesNotContain(M.GetItem.Items, i => i.UpObjTag == "ナイフ(アイテム)");   // 全部切ったら使い切り
        CloseAll();
        // Tapping the kiwi slot twice opens the two-halves close-up, where the upper half is
        // tapped.
        Tap("Slot2", "Slot2", "キウイ上");   // 2 個のキウイの上の半分のアップ
        Assert.Equal("キウイ上(アイテム)", M.GetUpScreen.GetUpScreenName);
        CloseAll();
        Tap("LeftArrow", "テンキー", "9");
        ClearTenkey();
        // 4355 is wrong. Clear drops the last 5, so pressing 7 gives 4357.
        Tap("4", "3", "5", "5", "Enter");   // 間違い: 表示が消えてエラーランプ
        var label = M.GetUpScreen.GetUpObj("テンキー").transform.Find("表示").GetComponent<UILabel>();
        Assert.True(Lamp("エラー"));
        Assert.False(label.gameObject.activeSelf);
        UnityHost.Run(0.5f);
        // After half a second the display is back and still reads 4355.
        Assert.Equal("4355", label.text);
        Tap("Clear", "7", "Enter");
        Assert.True(Lamp("成功"));
        Escape(20);
    }
}
