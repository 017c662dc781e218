/*
 * Plays stages 1–5 from start to clear screen by tapping objects by name, as a player would, and
 * checks close-ups, backgrounds and inventory along the way. Taps takes a space-separated sequence
 * of names. Each stage includes one wrong move whose rejection is asserted before the right
 * sequence. In the expected Items strings, a trailing asterisk marks the selected item: the
 * Stage02 steps show it disappearing when a close-up is closed. Escape finishes each stage and is
 * given the taps still needed before the exit.
 */
using UnityEngine;
using Xunit;

// ステージ 01–05 を始めからクリア画面まで、プレイヤーと同じタップで (間違い一つを含めて)
public class Stage01To05Tests : GameTest
{
    [Fact]
    public void Stage01_KeyFromTheGlassOpensTheDoorOnlyWhenSelected()
    {
        Start("Stage01");
        Taps("RightArrow カウンター グラス(鍵入り) 鍵");
        // Taking the key must swap the counter close-up to the glass without the key.
        Assert.True(Shown("カウンター", "グラス(鍵無し)"));

        // アップを閉じると選択が外れる: そのままでは開かない
        Assert.False(Door("LeftArrow"));
        // The only extra tap Escape needs is selecting the key in slot 1.
        Escape(1, "Slot1");
    }

    [Fact]
    public void Stage02_KnobFromBehindThePaintingOpensTheWhiteShelf()
    {
        Start("Stage02");
        Taps("RightArrow RightArrow 絵画 中央の絵画 中央の絵画の裏 ノブ");
        Assert.Equal("ノブ(アイテム)*", Items);
        // The knob leaves background 03 once taken, and its item close-up opens.
        Assert.False(Bg("03", "ノブ").IsActive);
        Assert.Equal("ノブ(アイテム)", M.GetUpScreen.GetUpScreenName);

        // 持っていても選んでいなければ取っ手の穴に付かない
        Taps("Close LeftArrow LeftArrow 白い棚 白い棚(取っ手無し) 白い棚(取っ手無し)");
        Assert.False(Shown("白い棚(ノブのアップ)", "白い棚(取っ手有り)"));
        Assert.Equal("ノブ(アイテム)", Items);

        // Selecting slot 1 first and then tapping the hole uses up the knob, which is why the
        // inventory is empty afterwards.
        Taps("Slot1 白い棚(取っ手無し)");
        Assert.True(Shown("白い棚(ノブのアップ)", "白い棚(取っ手有り)"));
        Assert.True(Shown("白い棚", "白い棚の上引き出し(開ける)"));
        Assert.False(Bg("02", "白い棚(取っ手無し)").IsActive);
        Assert.Equal("", Items);

        Taps("白い棚(取っ手有り) ドアの鍵");
        Assert.Equal("ドアの鍵*", Items);
        Escape(2, "Slot1");
    }

    [Fact]
    public void Stage03_KeypadTakes1234_AWrongCodeFlashesTheErrorLamp()
    {
        Start("Stage03");
        var display = M.GetUpScreen.GetUpObj("テンキー").GetComponentInChildren<UILabel>(true);

        Taps("テンキー 9 9");
        // Removes the two 9s so the code starts from an empty display.
        ClearTenkey();
        Taps("1 2 3 Enter");
        Assert.True(Lamp("エラーランプ"));
        // The 4 is swallowed, yet by the time it is handled the lamp has gone out.
        Taps("4");
        Assert.Equal("123", display.text);   // 点灯中はキーが効かない
        Assert.False(Lamp("エラーランプ"));

        // Three Clears remove "123" one digit at a time before the right code is entered.
        Taps("Clear Clear Clear 1 2 3 4 Enter");
        Assert.True(Lamp("正解ランプ"));
        // After success, the keypad in background 01 no longer accepts taps.
        Assert.False(Bg("01", "テンキー").IsColl);
        Escape(3);
    }

    [Fact]
    public void Stage04_FrozenStatueAndStatueOnTheBlackShelfHalfOpenTheDoor()
    {
        Start("Stage04");
        Assert.False(Door());   // 解錠前

        // 白い棚の像: 裏返して蓋を開け、シンクで水を入れて蓋を閉める
        Taps("白い棚 筋肉取得 表 裏(蓋有り)");
        Assert.True(Shown("白い棚", "筋肉取得後"));
        Assert.True(Shown("筋肉の像(アイテム)", "裏(蓋無し)"));
        Taps("Close RightArrow カウンター カウンターのシンク Slot1 蛇口 裏(水入り)");
        Assert.True(Shown("筋肉の像(アイテム)", "裏(蓋有り)"));
        // Filling the statue with water changes the first inventory entry to the item name
        // St4_Item_Man_02.
        Assert.Equal("St4_Item_Man_02", M.GetItem.Items[0].ItemName);

        // 冷蔵庫に置いて下扉を開け閉めすると凍る → 蓋の中の氷像
        Taps("Close 冷蔵庫 筋肉を置く");
        Assert.Equal("", Items);
        Taps("冷蔵庫の下扉(開ける) 冷蔵庫の下扉(開ける) 筋肉 表 裏(蓋有り) 裏(氷入り)");
        Assert.Equal("筋肉の像(アイテム) 筋肉の氷像(アイテム)*", Items);

        // 黒い棚の左に氷像、右に像 → ドアが半開きになって黒い棚に戻る
        Taps("Close 黒い棚 黒い棚の左 Slot2 筋肉の氷像置く UpClose 黒い棚の右 Slot1 筋肉の像置く");
        Assert.True(Shown("黒い棚", "筋肉の氷像") && Shown("黒い棚", "筋肉の像"));
        // Half a second after both statues are placed, the view shows background 01 with no
        // close-up. One second later it is back on the black shelf close-up in background 02.
        UnityHost.Run(0.5f);
        Assert.Equal("01", M.GetBgObj.GetBgName);
        Assert.False(M.GetUpScreen.IsUp);
        UnityHost.Run(1f);
        Assert.Equal("黒い棚", M.GetUpScreen.GetUpScreenName);
        Assert.Equal("02", M.GetBgObj.GetBgName);
        Assert.True(Bg("02", "筋肉の氷像置いた").IsActive);
        Escape(4, "LeftArrow");
    }

    [Fact]
    public void Stage05_WindmillsTurnWithThePower_ToggleKeys0010OpenTheFreezer()
    {
        Start("Stage05");
        Taps("LeftArrow 風車 Close RightArrow RightArrow 窓 Slot1 風車");
        Assert.False(Bg("04", "風車").IsActive);
        Assert.True(Up("窓", "風車").transform.Find("羽根").gameObject.activeSelf);
        Assert.Equal("", Items);

        // コンセントを入れると扇風機と風車が回る
        Taps("Close RightArrow RightArrow ベッド コンセント オフ UpClose");
        Assert.True(Shown("ベッド", "コンセントオン"));
        var blade = Up("ベッド", "風車").transform.Find("羽根");
        // The blade angle is sampled and must differ 0.3 seconds later, which shows the blade
        // turns.
        var angle = blade.localRotation.eulerAngles.z;
        UnityHost.Run(0.3f);
        Assert.NotEqual(angle, blade.localRotation.eulerAngles.z);

        // 冷蔵庫の下扉はトグルキー: そのまま OK は間違い (ランプが点いている間キーは効かない)、3 番目だけ反転して OK
        Taps("Close LeftArrow LeftArrow 冷蔵庫 冷蔵庫の下扉(開ける) OK");
        var pad = M.GetUpScreen.GetUpObj("テンキー").transform;
        Assert.True(Lamp("エラーランプ"));
        // This first 2 lands while the red lamp is lit, so key 2 keeps its unflipped sprite.
        Taps("2");
        Assert.Equal(UIBasicSprite.Flip.Nothing, pad.Find("2").GetComponent<UI2DSprite>().flip);
        Assert.False(Lamp("エラーランプ"));
        // Only this second 2 counts; it flips the third key (index 2) before OK.
        Taps("2 OK");
        Assert.True(Lamp("正解ランプ"));

        // 下扉の中のニッパーで、電源を切った扇風機の蓋の針金を切って蓋を外す → 鍵
        Taps("UpClose 冷蔵庫の下扉(開ける) ニッパー1 Close RightArrow RightArrow ベッド コンセント オン Close LeftArrow 扇風機 Slot1 蓋(針金有り) 蓋(針金無し) ファン(鍵有り)");
        Assert.True(Shown("扇風機", "ファン(鍵無し)"));
        Assert.Equal("ドアの鍵*", Items);
        // Escape's extra taps turn left twice and select the key.
        Escape(5, "LeftArrow", "LeftArrow", "Slot1");
    }
}
