using System.Linq;
using EscapeSystem;
using UnityEngine;
using Xunit;

// ステージ 01–05 を始めからクリア画面まで、プレイヤーと同じタップで (間違い一つを含めて)
public class Stage01To05Tests : GameTest
{
    static BaseGameManager M { get { return Singleton<BaseGameManager>.Instance; } }

    static void Start(string stage)
    {
        Scenes.Register();
        UnityHost.Load(stage);
        UnityHost.Run(2f);
    }

    // 空白区切りで順にタップ。"アップ/タグ" はそのアップ画面の中のもの (部屋に同じ名前があるとき)、"Close" はアップを全部閉じる
    static void Taps(string steps)
    {
        foreach (var step in steps.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
        {
            var up = M.GetUpScreen;
            if (step == "Close") { while (up.IsUp && Program.Tap("UpClose")) { } }
            else if (step.Contains('/'))
            {
                var box = Up(step.Split('/')[0], step.Split('/')[1]).GetComponent<Collider2D>();
                UnityHost.Tap(Object.FindObjectOfType<UpCamera>().GetComponent<Camera>().WorldToScreenPoint(box.bounds.center));
                UnityHost.Run(0.25f);
            }
            else Assert.True(Program.Tap(step), step);
        }
    }

    static UpObjEvent Up(string upobj, string tag) { return M.GetUpScreen.GetUpObjEvent(upobj, tag); }
    static BgObjEvent Bg(string view, string tag) { return M.GetBgObj.GetBgObjEvent(view, tag); }
    static string Items { get { return string.Join(" ", M.GetItem.Items.Select(i => i.UpObjTag + (Session.GetBoolean(i.UpObjTag) ? "*" : ""))); } }

    // 脱出ドアをタップして 2 秒: クリア画面が出たか
    static bool Door(string steps = "")
    {
        Taps(steps + " 脱出ドア");
        UnityHost.Run(2f);
        return M.GetUIManager.GetStageClear.IsClear;
    }

    [Fact]
    public void Stage01_DoorWithTheKeyHeldButNotSelectedStaysShut()
    {
        Start("Stage01");
        Taps("RightArrow カウンター グラス(鍵入り) 鍵");
        Assert.True(Up("グラス", "鍵無し").IsActive);
        Assert.True(Up("カウンター", "グラス(鍵無し)").IsActive);
        Assert.False(Up("カウンター", "グラス(鍵入り)").IsActive);

        // アップを閉じると選択が外れる: そのままドアをタップしても開かない
        Assert.False(Door("Close LeftArrow"));
        Assert.Equal("ドアの鍵", Items);
        Assert.Equal("01", M.GetBgObj.GetBgName);
    }

    [Fact]
    public void Stage02_KnobFromBehindThePaintingOpensTheWhiteShelf()
    {
        Start("Stage02");
        Taps("RightArrow RightArrow 絵画 中央の絵画 中央の絵画の裏 中央の絵画の裏/ノブ");
        Assert.Equal("ノブ(アイテム)*", Items);
        Assert.False(Bg("03", "ノブ").IsActive);
        Assert.Equal("ノブ(アイテム)", M.GetUpScreen.GetUpScreenName);

        // 持っていても選んでいなければ取っ手の穴に付かない
        Taps("Close LeftArrow LeftArrow 白い棚 白い棚(取っ手無し) 白い棚(ノブのアップ)/白い棚(取っ手無し)");
        Assert.False(Up("白い棚(ノブのアップ)", "白い棚(取っ手有り)").IsActive);
        Assert.Equal("ノブ(アイテム)", Items);

        Taps("Slot1 白い棚(ノブのアップ)/白い棚(取っ手無し)");
        Assert.True(Up("白い棚(ノブのアップ)", "白い棚(取っ手有り)").IsActive);
        Assert.True(Up("白い棚", "白い棚の上引き出し(開ける)").IsActive);
        Assert.False(Bg("02", "白い棚(取っ手無し)").IsActive);
        Assert.Equal("", Items);

        Taps("白い棚(取っ手有り) ドアの鍵");
        Assert.Equal("ドアの鍵*", Items);
        Assert.True(Door("Close Slot1"));
        Assert.Equal(1, PlayerPrefs.GetInt("ステージ3_解放"));
    }

    [Fact]
    public void Stage03_KeypadTakes1234_AWrongCodeFlashesTheErrorLamp()
    {
        Start("Stage03");
        var lamps = M.GetUpScreen.GetUpObj("テンキー").transform;
        var display = lamps.GetComponentInChildren<UILabel>(true);

        Taps("テンキー 1 2 3 Enter");
        Assert.True(lamps.Find("エラーランプ").gameObject.activeSelf);
        Taps("4");
        Assert.Equal("123", display.text);   // 点灯中はキーが効かない
        Assert.False(lamps.Find("エラーランプ").gameObject.activeSelf);

        Taps("Clear Clear Clear 1 2 3 4 Enter");
        Assert.True(lamps.Find("正解ランプ").gameObject.activeSelf);
        Assert.False(Bg("01", "テンキー").IsColl);
        Assert.True(Door("Close"));
        Assert.Equal(1, PlayerPrefs.GetInt("ステージ4_解放"));
    }

    [Fact]
    public void Stage04_FrozenStatueAndStatueOnTheBlackShelfHalfOpenTheDoor()
    {
        Start("Stage04");
        Assert.False(Door());   // 解錠前

        // 白い棚の像: 裏返して蓋を開け、シンクで水を入れて蓋を閉める
        Taps("白い棚 筋肉取得 表 裏(蓋有り)");
        Assert.True(Up("白い棚", "筋肉取得後").IsActive);
        Assert.True(Up("筋肉の像(アイテム)", "裏(蓋無し)").IsActive);
        Taps("Close RightArrow カウンター カウンターのシンク Slot1 蛇口 裏(水入り)");
        Assert.True(Up("筋肉の像(アイテム)", "裏(蓋有り)").IsActive);
        Assert.Equal("St4_Item_Man_02", M.GetItem.Items[0].ItemName);

        // 冷蔵庫に置いて下扉を開け閉めすると凍る → 蓋の中の氷像
        Taps("Close 冷蔵庫 筋肉を置く");
        Assert.Equal("", Items);
        Taps("冷蔵庫の下扉(開ける) 冷蔵庫の下扉(開ける) 冷蔵庫/筋肉 表 裏(蓋有り) 裏(氷入り)");
        Assert.Equal("筋肉の像(アイテム) 筋肉の氷像(アイテム)*", Items);

        // 黒い棚の左に氷像、右に像 → ドアが半開きになって黒い棚に戻る
        Taps("Close 黒い棚 黒い棚の左 Slot2 筋肉の氷像置く UpClose 黒い棚の右 Slot1 筋肉の像置く");
        Assert.True(Up("黒い棚", "筋肉の氷像").IsActive && Up("黒い棚", "筋肉の像").IsActive);
        UnityHost.Run(0.5f);
        Assert.Equal("01", M.GetBgObj.GetBgName);
        Assert.False(M.GetUpScreen.IsUp);
        UnityHost.Run(1f);
        Assert.Equal("黒い棚", M.GetUpScreen.GetUpScreenName);
        Assert.Equal("02", M.GetBgObj.GetBgName);
        Assert.True(Bg("02", "筋肉の氷像置いた").IsActive);
        Assert.True(Door("Close LeftArrow"));
        Assert.Equal(1, PlayerPrefs.GetInt("ステージ5_解放"));
    }

    [Fact]
    public void Stage05_WindmillsTurnWithThePower_ToggleKeys0010OpenTheFreezer()
    {
        Start("Stage05");
        Taps("LeftArrow 風車 Close RightArrow RightArrow 窓 Slot1 窓/風車");
        Assert.False(Bg("04", "風車").IsActive);
        Assert.True(Up("窓", "風車").transform.Find("羽根").gameObject.activeSelf);
        Assert.Equal("", Items);

        // コンセントを入れると扇風機と風車が回る
        Taps("Close RightArrow RightArrow ベッド コンセント オフ UpClose");
        Assert.True(Up("ベッド", "コンセントオン").IsActive);
        var blade = Up("ベッド", "風車").transform.Find("羽根");
        var angle = blade.localRotation.eulerAngles.z;
        UnityHost.Run(0.3f);
        Assert.NotEqual(angle, blade.localRotation.eulerAngles.z);

        // 冷蔵庫の下扉はトグルキー: そのまま OK は間違い (ランプが点いている間キーは効かない)、3 番目だけ反転して OK
        Taps("Close LeftArrow LeftArrow 冷蔵庫 冷蔵庫の下扉(開ける) OK");
        var pad = M.GetUpScreen.GetUpObj("テンキー").transform;
        Assert.True(pad.Find("エラーランプ").gameObject.activeSelf);
        Taps("2");
        Assert.Equal(UIBasicSprite.Flip.Nothing, pad.Find("2").GetComponent<UI2DSprite>().flip);
        Assert.False(pad.Find("エラーランプ").gameObject.activeSelf);
        Taps("2 OK");
        Assert.True(pad.Find("正解ランプ").gameObject.activeSelf);

        // 下扉の中のニッパーで、電源を切った扇風機の蓋の針金を切って蓋を外す → 鍵
        Taps("UpClose 冷蔵庫の下扉(開ける) ニッパー1 Close RightArrow RightArrow ベッド コンセント オン Close LeftArrow 扇風機 Slot1 蓋(針金有り) 蓋(針金無し) ファン(鍵有り)");
        Assert.True(Up("扇風機", "ファン(鍵無し)").IsActive);
        Assert.Equal("ドアの鍵*", Items);
        Assert.True(Door("Close LeftArrow LeftArrow Slot1"));
        Assert.Equal(1, PlayerPrefs.GetInt("ステージ6_解放"));
    }
}
