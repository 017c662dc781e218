/*
 * Plays stages 10–13 from start to clear screen. Tap takes names in order, Press taps one key per
 * character, and Slot taps the inventory slot holding a given close-up tag. CloseAll between
 * groups returns to the room view before the next route. Each stage includes one wrong move, and
 * its rejection is asserted before the right sequence.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// ステージ 10–13 を始めからクリア画面まで、プレイヤーと同じタップで遊ぶ (間違いを一つ含む)
public class Stage10To13Tests : GameTest
{
    // キーを一つずつ (一文字が一つのキーの名前)
    static void Press(string keys)
    {
        // Each character is tapped as its own name, so keys with longer names, such as Enter or
        // Clear, must go through Tap.
        foreach (var key in keys) Tap(key.ToString());
    }

    // 持っているアイテムの枠をタップ
    static void Slot(string item)
    {
        // Slots are numbered from 1: the item at index 0 is Slot1. If no held item has the tag,
        // FindIndex gives -1 and this taps "Slot0".
        Tap("Slot" + (M.GetItem.Items.FindIndex(i => i.UpObjTag == item) + 1));
    }

    [Fact]
    public void Stage10BlockPatternUnlocksTheKeypad()
    {
        Start("Stage10");
        Tap("RightArrow", "懐中電灯", "OFF");
        Assert.True(Shown("ON"));
        CloseAll();
        Tap("RightArrow", "TV", "スティック", "ショート");
        Assert.True(Shown("ロング"));
        CloseAll();
        Tap("RightArrow", "ベッド", "ベッドの下");
        // The stick is selected before tapping, so it can reach the bright block under the bed.
        Slot("スティック(アイテム)");
        Tap("ブロック(明)");
        Assert.Equal(new[] { "ブロック(アイテム)" }, M.GetItem.Items.Select(i => i.UpObjTag));
        CloseAll();

        // 押し方を合わせる前のブロックは差し込めない
        Tap("RightArrow", "テンキー(ブロック無し)");
        Slot("ブロック(アイテム)");
        Tap("ブロック(無し)");
        Assert.False(Shown("ブロック(有り)"));
        // Tapping the slot of the block that is already selected opens its item close-up, where 0,
        // 3 and 5 are pressed to set its pattern.
        Slot("ブロック(アイテム)");
        Assert.Equal("ブロック(アイテム)", M.GetUpScreen.GetUpScreenName);
        Press("035");
        Tap("UpClose", "ブロック(無し)");
        Assert.True(Shown("ブロック(有り)"));
        Assert.True(Shown("成功ランプ"));
        // The block is used up when it is inserted.
        Assert.Empty(M.GetItem.Items);
        Escape(10);
    }

    [Fact]
    public void Stage11BoilsWaterForTheNoodlesAndTakes0810()
    {
        Start("Stage11");
        Tap("RightArrow", "カウンター", "カウンターのIH", "鍋(アイテム)");
        CloseAll();
        Tap("カウンター", "カウンターのシンク");
        Slot("鍋(アイテム)");
        Tap("蛇口");
        Assert.True(Shown("水有り"));
        CloseAll();
        Tap("カウンター", "カウンターのIH", "IH");
        Slot("鍋(アイテム)");
        Tap("コンロ", "レバー");
        // Two seconds let the pot heat until steam shows.
        UnityHost.Run(2f);
        Assert.True(Shown("湯気"));
        Tap("コンロ");
        CloseAll();
        Tap("カウンター", "カウンターのIH", "フォーク(アイテム)");
        CloseAll();
        Tap("RightArrow", "ソファ", "カップ麺(蓋有り)", "蓋");
        Slot("鍋(アイテム)");
        Tap("中身(お湯無し)");
        Slot("フォーク(アイテム)");
        Tap("中身(お湯無し)");
        UnityHost.Run(2f);
        Tap("中身(空)");
        Assert.True(Shown("番号0810"));
        Assert.Empty(M.GetItem.Items);
        CloseAll();

        // 間違いの 4 桁で Enter: エラーランプが少し点く。Clear で最後の 1 桁を消し、0 を押すと開く
        Tap("RightArrow", "RightArrow", "テンキー");
        // 0811 is wrong. Clear later drops only the last digit, so "081" plus "0" gives 0810.
        Press("0811");
        Tap("Enter");
        Assert.True(Shown("エラーランプ"));
        // One second is enough for the error lamp to go out.
        UnityHost.Run(1f);
        Assert.False(Shown("エラーランプ"));
        Tap("Clear");
        Press("0");
        Tap("Enter");
        Assert.True(Shown("成功ランプ"));
        Escape(11);
    }

    [Fact]
    public void Stage12DialsAtGlass5930OpenTheDrawer()
    {
        Start("Stage12");
        Tap("RightArrow", "冷蔵庫", "ワイン");
        CloseAll();
        Tap("冷蔵庫", "グラス(アイテム)");
        CloseAll();
        Tap("LeftArrow", "LeftArrow", "グラス(ワイン無し)");
        Slot("ワイン(アイテム)");
        Tap("グラス1");
        Assert.True(Shown("ワイン有り"));
        CloseAll();

        Tap("RightArrow", "白い棚", "白い棚の引き出し(開ける)", "白い棚の引き出し(俯瞰)");
        Slot("グラス(アイテム)");
        Tap("ダイヤルセット");
        // The leading 3 turns dial 3 once, then dial 0 turns five times, dial 1 nine times and
        // dial 2 three times. From zero this gives 5, 9, 3, 1.
        Press("3" + "00000111111111222");   // 5,9,3,1: 開かない
        Assert.False(Shown("開いた引き出し"));
        // Nine more turns take dial 3 from 1 to 10, which wraps to 0.
        Press("333333333");   // 4 つ目が一周して 0
        Assert.True(Shown("開いた引き出し"));
        Tap("UpClose", "白い棚の引き出し(俯瞰)", "取手(アイテム)");
        CloseAll();

        Tap("LeftArrow", "黒い棚", "引き出し(取手無し)");
        Slot("取手(アイテム)");
        Tap("引き出し(取手セット)", "引き出し(取手付き)", "ドアの鍵");
        Assert.True(Shown("引き出し(鍵無し)"));
        CloseAll();
        Tap("RightArrow");
        Slot("ドアの鍵");
        Escape(12);
    }

    [Fact]
    public void Stage13TvOnlyOnView04AndTogglesOpenTheDrawer()
    {
        Start("Stage13");
        Tap("LeftArrow", "LeftArrow", "ソファ", "TVリモコン(アイテム)");
        CloseAll();

        // 視点 03 の TV ではリモコンを使っても点かない
        Tap("TV");
        Slot("TVリモコン(アイテム)");
        Tap("画面");
        // Two seconds give the TV time to respond before checking for the commercial.
        UnityHost.Run(2f);
        Assert.False(Shown("CM"));
        CloseAll();
        Tap("RightArrow", "TV");
        Slot("TVリモコン(アイテム)");
        Tap("画面");
        UnityHost.Run(2f);
        Assert.True(Shown("CM"));
        CloseAll();

        Tap("ベッド", "コンセント", "はさみ(左)");
        CloseAll();
        Slot("はさみ左(アイテム)");
        // A second tap on the same slot opens the item close-up, where tapping the left half alone
        // is rejected.
        Slot("はさみ左(アイテム)");
        Tap("はさみ左");   // 間違い: 左だけでは合わない
        Assert.Equal("はさみ左(アイテム)", M.GetUpScreen.GetUpScreenName);
        CloseAll();
        Tap("RightArrow", "白い棚", "白い棚の引き出し(開ける)", "白い棚の引き出し(俯瞰)");
        // The count of each digit in the string sets that key's state, so key 6 is never pressed
        // and stays at 0.
        Press("000011111122222334445");   // キー 0–6 の状態 4,6,5,2,3,1,0
        Tap("OK");
        Assert.True(Shown("成功ランプ"));
        Tap("UpClose", "白い棚の引き出し(俯瞰)", "はさみ(右)");
        CloseAll();

        // The left half's close-up is opened, then the right half is selected and tapped onto the
        // left half to make the whole scissors.
        Slot("はさみ左(アイテム)");
        Slot("はさみ左(アイテム)");
        Slot("はさみ右(アイテム)");
        Tap("はさみ左");
        Assert.Equal("はさみ(アイテム)", M.GetUpScreen.GetUpScreenName);
        CloseAll();
        Slot("はさみ(アイテム)");
        Tap("ドアの鍵");
        CloseAll();
        // The key is selected at the door view before Escape.
        Slot("ドアの鍵");
        Escape(13);
    }
}
