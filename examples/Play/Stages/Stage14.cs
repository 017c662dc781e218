// Stage14: 冷蔵庫の卵 → 金カップ (タップでアップ) に置く → 白い棚のスライドが開く → メダルボタン (0,0,0,0,0,1,1,2,2,2,2) → 鍵 → ドア
using EscapeSystem;
using UnityEngine;

public static class Stage14
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage14>();
        // カップをタップするとそのアップ、アップの中のカップで卵を置く・取る
        s.Room("02", "金カップ(ひよこ無し):OnUpCupGold", "-金カップ(ひよこ有り):OnUpCupGold", "銅カップ(ひよこ無し):OnUpCupBronze", "-銅カップ(ひよこ有り):OnUpCupBronze",
            "スライド(閉)", "-スライド(開):OnMedalButton");
        s.Up("冷蔵庫", "ひよこ無し:OnUpCupSilver", "-ひよこ有り:OnUpCupSilver", "ひよこ無し1:OnUpCupSilver", "-ひよこ有り1:OnUpCupSilver", "卵(アイテム):OnGetEgg", "卵(アイテム)1:OnGetEgg");
        s.Up("白い棚", "金カップ(ひよこ無し):OnUpCupGold", "-金カップ(ひよこ有り):OnUpCupGold", "-金カップ(ボタン正解後)", "筋肉");
        // Each tuple gives a cup up screen tag and the stage method that both of its children
        // call.
        foreach (var (cup, method) in new[] { ("金カップ", "OnCupGold"), ("銀カップ", "OnCupSilver"), ("銅カップ", "OnCupBronze") })
            s.Up(cup, "ひよこ無し:" + method, "-ひよこ有り:" + method);
        s.Item("卵(アイテム)");
        s.Item("ドアの鍵");

        // メダルボタン: 押すと押下の絵、ディスプレイに 1 つずつ点く。正解で開いた中に鍵
        var up = s.Up("メダルボタン", "ディスプレイ", "アニメーション1", "アニメーション2", "ドアの鍵:OnGetDoorKey", "-鍵無し", "0", "1", "2").transform;
        var medal = up.gameObject.AddComponent<MedalButton>();
        var open = Scenes.Obj(up, "開いた");
        var error = Scenes.Obj(up, "エラー");
        open.SetActive(false);
        error.SetActive(false);
        // The key is re-parented under 開いた, so it only shows while 開いた is active.
        up.Find("ドアの鍵").parent = open.transform;
        Scenes.Set(medal, "open", open);
        Scenes.Set(medal, "error", error);
        // Eleven hidden display slots, 表示0 to 表示10.
        for (int i = 0; i < 11; i++) Scenes.Obj(up.Find("ディスプレイ"), "表示" + i).SetActive(false);
        // i / 3 + 1 puts frames 0 to 2 under アニメーション1 and frames 3 to 5 under アニメーション2, all
        // hidden.
        for (int i = 0; i < 6; i++) Scenes.Obj(up.Find("アニメーション" + (i / 3 + 1)), "コマ" + i).SetActive(false);
        for (int i = 0; i < 3; i++)
        {
            var key = up.Find(i.ToString()).GetComponent<UpObjEvent>();
            var coll = key.GetComponent<Collider2D>();
            var pushed = Scenes.Obj(key.transform, "押下");
            pushed.SetActive(false);
            key.downevent.Add(new EventDelegate(medal, "OnButtonPress", coll, pushed));
            key.upevent.Add(new EventDelegate(medal, "OnButtonRelease", coll, pushed));
        }
    }
}
