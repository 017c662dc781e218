/*
 * Plays stages 21–24 from start to clear screen, each with one wrong move, checking close-up
 * objects, background objects, lamps and the inventory string. Taps takes a space-separated
 * sequence of names, and Escape is given the taps still needed before the exit. Lamp checks are
 * made right after Enter, and timed effects are passed with UnityHost.Run.
 */
using UnityEngine;
using Xunit;

// ステージ 21–24 を始めからクリア画面まで、プレイヤーと同じタップで (間違い一つを含めて)
public class Stage21To24Tests : GameTest
{
    [Fact]
    public void Stage21_CameraShowsTheCode_KeysFlaggedTo210OpenTheDoor()
    {
        Start("Stage21");
        // Tapping the top-left corner zooms the camera view; tapping the zoomed view goes back to
        // the full view.
        Taps("RightArrow RightArrow TV 左上");
        Assert.True(Shown("TV", "監視カメラ(左上)"));
        Assert.False(Shown("TV", "監視カメラ(全体)"));
        Taps("監視カメラ(左上)");
        Assert.True(Shown("TV", "監視カメラ(全体)"));
        Assert.False(Shown("TV", "監視カメラ(左上)"));

        // 8 7 5 (= 208) は間違い: ランプの間はキーが効かない。2 を足すと 210
        Taps("Close RightArrow RightArrow テンキー 9 9");
        // Removes the two 9s before the code.
        ClearTenkey();
        Taps("8 7 5 Enter");
        Assert.True(Lamp("エラーランプ"));
        Taps("2");
        Assert.False(Lamp("エラーランプ"));
        // Child 0 of the display holds the last digit's sprite. It still shows 5, which confirms
        // the first tap on 2 was swallowed.
        var last = M.GetUpScreen.GetUpObj("テンキー").transform.Find("表示").GetChild(0).GetComponent<UI2DSprite>();
        Assert.Equal("5", last.sprite2D.name);
        Taps("2 Enter");
        Assert.True(Lamp("正解ランプ"));
        Assert.False(Bg("01", "テンキー").IsColl);
        Escape(21);
    }

    [Fact]
    public void Stage22_ToggleKeys2010OpenTheBox_DumbbellAndWeightOnTheStatueOpenTheDrawer()
    {
        Start("Stage22");
        Taps("LeftArrow LeftArrow TV ダンベル(アイテム) 追加");   // 間違い: 重しを持たずに足しても完成しない
        Assert.False(Shown("ダンベル(アイテム)", "重し"));

        // 押すたびに判定: 0 と 2 を押しただけ (1 0 1 0) では開かない。入力を消すと 0 0 0 0 から
        Taps("Close RightArrow ベッド 箱 テンキー 0 2");
        Assert.True(Shown("箱", "テンキー"));
        Assert.False(Lamp("正解ランプ"));
        // Calls the toggle keypad's clear directly, so the next presses start from the all-off
        // state.
        M.GetUpScreen.GetUpObjComponent<TenkeyBase.Tenkey2DtoToggle>("テンキー").PushedKeyClear();
        // The code is checked after every press, so the lamp lights as soon as the final press
        // makes the pattern right.
        Taps("0 0 2");
        Assert.True(Lamp("正解ランプ"));
        // After one second, the close-up has gone back to the box.
        UnityHost.Run(1f);
        Assert.Equal("箱", M.GetUpScreen.GetUpScreenName);
        Taps("ダンベル有り");
        Assert.True(Shown("箱", "ダンベル無し"));
        // Both items are held, and the weight, taken last, is the one selected.
        Assert.Equal("ダンベル(アイテム) 重し(アイテム)*", Items);

        // ダンベルを筋肉に置き、重しを足す
        Taps("Close RightArrow 白い棚 筋肉アップ Slot1 ダンベル置き場");
        Assert.True(Shown("筋肉", "ダンベル(未完成)"));
        Assert.Equal("重し(アイテム)", Items);
        Taps("Slot1 ダンベル(未完成)");
        // Waits 1.5 seconds for the finished dumbbell and the drawer to appear.
        UnityHost.Run(1.5f);
        Assert.True(Shown("白い棚", "筋肉(ダンベル有り(完))"));
        Assert.True(Shown("白い棚", "引き出し開く"));
        Assert.True(Bg("02", "筋肉(ダンベル有り(完))").IsActive);
        Assert.Equal("", Items);

        Taps("白い棚の引き出し(開ける) 白い棚の引き出し(俯瞰) ドアの鍵");
        Assert.Equal("ドアの鍵*", Items);
        Escape(22, "Slot1");
    }

    [Fact]
    public void Stage23_DartsOnHeart6Clover4Diamond1Spade7OpenTheBoard()
    {
        Start("Stage23");
        Taps("LeftArrow グラス(ダーツ有り) ダーツ有り");
        Assert.True(Bg("04", "グラス(ダーツ無し)").IsActive);
        Assert.Equal("ハートのダーツ(アイテム) クローバーのダーツ(アイテム) ダイアのダーツ(アイテム) スペードのダーツ(アイテム)", Items);

        // ハートを 9 に刺し、何も選ばずにもう一度タップすると抜けて手元に戻る
        var hearts = Up("ダーツボード", "ハート").transform;
        // The heart dart in slot 1 is thrown at 9.
        Taps("Close ダーツボード Slot1 9");
        Assert.True(hearts.GetChild(1).gameObject.activeSelf);
        Taps("9");
        Assert.False(hearts.GetChild(1).gameObject.activeSelf);
        Assert.Equal("ハートのダーツ(アイテム)", M.GetUpScreen.GetUpScreenName);

        Taps("UpClose Slot4 6 Slot1 4 Slot1 1");
        // The board stays closed while only three darts are in place.
        Assert.False(Bg("04", "ダーツボード(開)").IsActive);
        Taps("Slot1 7");
        // One second after the fourth dart, the board has opened.
        UnityHost.Run(1f);
        Assert.True(Bg("04", "ダーツボード(開)").IsActive);
        Assert.False(Shown("ダーツボード", "6"));
        Taps("鍵有り");
        Assert.True(Shown("ダーツボード", "鍵無し"));
        Assert.Equal("ドアの鍵", Items);
        Escape(23, "RightArrow", "Slot1");
    }

    [Fact]
    public void Stage24_BulbTakenWithTheLightOff_ShowsTheCode0179()
    {
        Start("Stage24");
        // 点いている間は電球を取れない
        Taps("RightArrow RightArrow 廊下のライト 電球(アイテム)");
        Assert.Equal("", Items);
        // The lever turns the light off, which shows up in background 03.
        Taps("Close スイッチ レバー");
        Assert.True(Bg("03", "電気OFF").IsActive);
        Taps("Close 廊下のライト 電球(アイテム)");
        Assert.True(Shown("廊下のライト", "電球無し"));
        Assert.Equal("電球(アイテム)", Items);

        Taps("Close LeftArrow ライト 傘 Slot1 電球OFF");
        Assert.True(Shown("ライト中身", "電球ON"));
        // Putting the bulb in also lights the fridge's lamp.
        Assert.True(Shown("冷蔵庫", "電気ON3"));
        Assert.True(Bg("04", "数字(ライト有り)").IsActive);
        Assert.False(Bg("04", "数字(ライト無し)").IsActive);

        Taps("Close LeftArrow テンキー 0 1 7 9 Enter");
        Assert.True(Lamp("正解ランプ"));
        // The label keeps the entered code after success.
        Assert.Equal("0179", M.GetUpScreen.GetUpObj("テンキー").GetComponentInChildren<UILabel>(true).text);
        Escape(24);
    }
}
