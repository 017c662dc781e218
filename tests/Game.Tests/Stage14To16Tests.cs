using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// ステージ 14–16 を始めからクリア画面まで遊ぶ (間違いを 1 つ入れて)
public class Stage14To16Tests : GameTest
{
    static BaseGameManager Play(string stage)
    {
        Scenes.Register();
        UnityHost.Load(stage);
        UnityHost.Run(2f);
        return Singleton<BaseGameManager>.Instance;
    }

    static void Taps(params string[] names)
    {
        foreach (var name in names) Assert.True(Program.Tap(name), name);
    }

    static void CloseAll(BaseGameManager m)
    {
        while (m.GetUpScreen.IsUp) Taps("UpClose");
    }

    /// <summary>表示中の名前のオブジェクトがあるか</summary>
    static bool Shown(string name)
    {
        return Object.FindObjectsOfType<Transform>().Any(t => t.name == name);
    }

    static void Escape(BaseGameManager m, int stage, params string[] way)
    {
        CloseAll(m);
        Taps(way);
        Taps("脱出ドア");
        UnityHost.Run(2f);
        Assert.True(m.GetUIManager.GetStageClear.IsClear);
        Assert.Equal(1, PlayerPrefs.GetInt("ステージ" + (stage + 1) + "_解放"));
    }

    [Fact]
    public void Stage14MedalButtonsOpenTheKeyBox()
    {
        var m = Play("Stage14");
        Taps("RightArrow", "冷蔵庫", "卵(アイテム)");
        CloseAll(m);
        Taps("Slot1", "金カップ(ひよこ無し)");   // 卵を置くとスライドが開き、メダルボタンのアニメ
        UnityHost.Run(2.5f);
        Assert.True(Shown("金カップ(ひよこ有り)") && Shown("スライド(開)") && !Shown("スライド(閉)"));
        Assert.Empty(m.GetItem.Items);
        var slide = m.GetUpScreen.GetUpObjEvent("メダルボタン", "アニメーション1").transform.Find("コマ2").gameObject;
        Taps("金カップ(ひよこ有り)");   // 卵を取り戻すとスライドが閉まり、もう一度置くと開く (SlideOpen1)
        Assert.True(Shown("スライド(閉)") && !slide.activeSelf);
        CloseAll(m);
        Taps("Slot1", "金カップ(ひよこ無し)");
        Assert.True(Shown("スライド(開)") && slide.activeSelf);

        Taps("スライド(開)");
        Taps(Enumerable.Repeat("2", 11).ToArray());   // 間違い: 表示が消えてエラー
        Assert.True(Shown("エラー"));
        Assert.False(Shown("表示0"));
        UnityHost.Run(0.5f);
        Taps("0", "0", "0", "0", "0", "1", "1", "2", "2", "2", "2");
        UnityHost.Run(2f);
        Assert.True(m.GetUpScreen.GetUpObjEvent("白い棚", "金カップ(ボタン正解後)").IsActive);
        Assert.False(Shown("スライド(開)"));
        Taps("ドアの鍵");
        Assert.Equal("ドアの鍵", m.GetItem.Items.Single().UpObjTag);
        Escape(m, 14, "LeftArrow", "Slot1");
    }

    [Fact]
    public void Stage15WrenchUnboltsTheCone()
    {
        var m = Play("Stage15");
        Taps("LeftArrow", "レンチ取手(アイテム)");
        CloseAll(m);
        Taps("箱(閉)", "閉じてる");   // 間違い: 取手を選んでいないと開かない
        Assert.False(Shown("レンチ上有り"));
        Taps("Slot1", "閉じてる");
        Assert.True(Shown("レンチ上有り") && Shown("箱(開)"));
        Taps("レンチ上有り", "UpClose", "レンチ上無し", "Slot1", "本体");   // 上部を選んで取手の本体: レンチ
        Assert.Equal(new[] { "レンチ(アイテム)" }, m.GetItem.Items.Select(i => i.UpObjTag));
        Assert.True(Shown("箱(閉)"));
        CloseAll(m);
        Taps("LeftArrow", "Slot1", "三角コーン(ボルト有り)", "ボルト有り");
        UnityHost.Run(1.5f);
        Taps("ボルト無し", "鍵有り");
        Assert.True(Shown("三角コーン(ボルト無し)") && !Shown("三角コーン(ボルト有り)"));
        Assert.Equal("ドアの鍵", m.GetItem.Items.Single().UpObjTag);
        Escape(m, 15, "LeftArrow", "LeftArrow", "Slot1");
    }

    [Fact]
    public void Stage16PlateCodeUnlocksTheDoor()
    {
        var m = Play("Stage16");
        Taps("LeftArrow", "プレート(アイテム)");
        CloseAll(m);
        Taps("RightArrow", "RightArrow", "Slot1", "暗号(プレート無し)");
        Assert.True(Shown("暗号(プレート有り)"));
        Assert.Empty(m.GetItem.Items);
        Taps("暗号(プレート有り)");
        Assert.True(m.GetUpScreen.GetUpObjEvent("暗号", "プレート(アイテム)").IsActive);
        CloseAll(m);
        Taps("LeftArrow", "テンキー", "1", "2", "1", "1", "Enter");   // 間違い: エラーランプが点き、表示が消える
        Assert.True(Shown("エラーランプ") && !Shown("表示"));
        UnityHost.Run(0.5f);
        Assert.True(!Shown("エラーランプ") && Shown("表示"));
        Taps("Clear", "0", "Enter");
        Assert.True(Shown("成功ランプ") && Session.GetBoolean("解錠"));
        Escape(m, 16);
    }
}
