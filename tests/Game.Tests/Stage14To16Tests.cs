/*
 * Plays stages 14–16 from start to clear screen, each with one wrong move, checking close-ups,
 * inventory and timed effects. UnityHost.Run advances simulated time so that animations and lamp
 * delays finish before the next assertion. Single is used to confirm that the door key is the only
 * item left.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// ステージ 14–16 を始めからクリア画面まで遊ぶ (間違いを 1 つ入れて)
public class Stage14To16Tests : GameTest
{
    [Fact]
    public void Stage14MedalButtonsOpenTheKeyBox()
    {
        Start("Stage14");
        Tap("RightArrow", "冷蔵庫", "卵(アイテム)");
        CloseAll();
        Tap("金カップ(ひよこ無し)", "Slot1", "ひよこ無し");   // アップの金カップに卵を置くとスライドが開き、メダルボタンのアニメ
        UnityHost.Run(2.5f);
        Assert.True(Shown("金カップ(ひよこ有り)") && Shown("スライド(開)") && !Shown("スライド(閉)"));
        Assert.Empty(M.GetItem.Items);
        // Frame 2 of the medal button animation is kept to check that it follows the slide closing
        // and opening.
        var slide = Up("メダルボタン", "アニメーション1").transform.Find("コマ2").gameObject;
        Tap("ひよこ有り");   // 卵を取り戻すとスライドが閉まり、もう一度置くと開く (SlideOpen1)
        Assert.True(Shown("スライド(閉)") && !slide.activeSelf);
        CloseAll();
        Tap("金カップ(ひよこ無し)", "Slot1", "ひよこ無し");
        Assert.True(Shown("スライド(開)") && slide.activeSelf);
        CloseAll();

        Tap("スライド(開)");
        // Eleven presses of 2 make a wrong entry.
        Tap(Enumerable.Repeat("2", 11).ToArray());   // 間違い: 表示が消えてエラー
        Assert.True(Shown("エラー"));
        Assert.False(Shown("表示0"));
        // Half a second later the error has cleared and input is accepted again.
        UnityHost.Run(0.5f);
        // Also eleven presses: five 0s, two 1s and four 2s.
        Tap("0", "0", "0", "0", "0", "1", "1", "2", "2", "2", "2");
        UnityHost.Run(2f);
        Assert.True(Shown("白い棚", "金カップ(ボタン正解後)"));
        Assert.False(Shown("スライド(開)"));
        Tap("ドアの鍵");
        Assert.Equal("ドアの鍵", M.GetItem.Items.Single().UpObjTag);
        Escape(14, "LeftArrow", "Slot1");
    }

    [Fact]
    public void Stage15WrenchUnboltsTheCone()
    {
        Start("Stage15");
        Tap("LeftArrow", "レンチ取手(アイテム)");
        CloseAll();
        // The closed box is tapped with nothing selected, so it stays shut.
        Tap("箱(閉)", "閉じてる");   // 間違い: 取手を選んでいないと開かない
        Assert.False(Shown("レンチ上有り"));
        Tap("Slot1", "閉じてる");
        Assert.True(Shown("レンチ上有り") && Shown("箱(開)"));
        // The upper part is taken; with it selected, tapping the handle's body joins the two into
        // one wrench.
        Tap("レンチ上有り", "UpClose", "レンチ上無し", "Slot1", "本体");   // 上部を選んで取手の本体: レンチ
        Assert.Equal(new[] { "レンチ(アイテム)" }, M.GetItem.Items.Select(i => i.UpObjTag));
        Assert.True(Shown("箱(閉)"));
        CloseAll();
        Tap("LeftArrow", "Slot1", "三角コーン(ボルト有り)", "ボルト有り");
        // Waits 1.5 seconds for the bolt to come out.
        UnityHost.Run(1.5f);
        Tap("ボルト無し", "鍵有り");
        Assert.True(Shown("三角コーン(ボルト無し)") && !Shown("三角コーン(ボルト有り)"));
        Assert.Equal("ドアの鍵", M.GetItem.Items.Single().UpObjTag);
        CloseAll();
        Tap("三角コーン(ボルト無し)");   // 鍵を取った後に開き直しても、コーンはもうタップを受けない
        Assert.False(Up("三角コーン", "ボルト無し").IsColl);
        Escape(15, "LeftArrow", "LeftArrow", "Slot1");
    }

    [Fact]
    public void Stage16PlateCodeUnlocksTheDoor()
    {
        Start("Stage16");
        Tap("LeftArrow", "プレート(アイテム)");
        CloseAll();
        Tap("RightArrow", "RightArrow", "Slot1", "暗号(プレート無し)");
        Assert.True(Shown("暗号(プレート有り)"));
        Assert.Empty(M.GetItem.Items);
        Tap("暗号(プレート有り)");
        Assert.True(Shown("暗号", "プレート(アイテム)"));
        CloseAll();
        Tap("LeftArrow", "テンキー", "1", "2", "1", "1", "Enter");   // 間違い: エラーランプが点き、表示が消える
        Assert.True(Shown("エラーランプ") && !Shown("表示"));
        UnityHost.Run(0.5f);
        Assert.True(!Shown("エラーランプ") && Shown("表示"));
        // Clear drops the last 1 of 1211, so "121" plus "0" is entered.
        Tap("Clear", "0", "Enter");
        // Success also sets the session flag 解錠.
        Assert.True(Shown("成功ランプ") && Session.GetBoolean("解錠"));
        Escape(16);
    }
}
