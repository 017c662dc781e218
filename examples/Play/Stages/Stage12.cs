// Stage12: ワインをテーブルのグラスに注ぐ (暗号) → グラスをダイヤルにはめて 5,9,3,0 → 白い棚の引き出しの取手 → 黒い棚の奥の壁の引き出しに付けて開け、鍵 → ドア
using EscapeSystem;
using UnityEngine;

public static class Stage12
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage12>();
        s.Room("04", "グラス(ワイン無し):OnTable", "-グラス(ワイン有り):OnTable");
        // All four tags start with グラス, the first tag's text before '(', so they share one cell
        // and the last one, -グラス(ワイン有り)1, is frontmost.
        s.Up("ソファ", "グラス(ワイン無し)", "-グラス(ワイン有り)", "グラス(ワイン無し)1", "-グラス(ワイン有り)1");
        s.Up("テーブルグラス", "グラス1:OnTableGlass1", "グラス2:OnTableGlass2", "グラス3:OnTableGlass3", "グラス4:OnTableGlass4", "-ワイン有り");
        for (int i = 1; i <= 4; i++) s.Up("テーブルグラスアップ" + i, "-ワイン有り");
        s.Up("冷蔵庫", "ワイン:OnGetBottle", "ワイン1:OnGetBottle", "グラス(アイテム):OnGlass", "グラス(アイテム)1:OnGlass");
        s.Up("白い棚", "-グラス有り");
        s.Up("白い棚の引き出し(俯瞰)", "取手(アイテム):OnGetShelfGrip", "-グラス有り");
        s.Up("黒い棚", "引き出し(取手無し):OnWallShelf", "-引き出し(取手有り):OnWallShelf");
        var wall = s.Up("壁", "-引き出し(取手付き):OnWallShelfOpen", "-引き出し(鍵有り):OnWallShelfOpen", "-引き出し(鍵無し):OnWallShelfOpen",
            "引き出し(取手セット):OnSetShelfGrip", "ドアの鍵:OnGetDoorKey").transform;
        // The key is re-parented so it is active in the hierarchy only while 引き出し(鍵有り) is.
        wall.Find("ドアの鍵").parent = wall.Find("引き出し(鍵有り)");   // 鍵は開いた引き出しの中
        foreach (var item in new[] { "ワイン(アイテム)", "グラス(アイテム)", "取手(アイテム)", "ドアの鍵" }) s.Item(item);

        // ダイヤル: グラスをはめると文字盤 "0"–"3" が出る。タップで回り (TweenRotation)、回り終わると数を送る
        var up = s.Up("引き出し(ダイヤル)", "ダイヤルセット:OnSetDial").transform;
        // The dial keys are made with Scenes.Add rather than Place, so their only down event is
        // OnDial.
        var dial = up.gameObject.AddComponent<GlassDial>();
        var face = Scenes.Obj(up, "文字盤");
        face.SetActive(false);
        Scenes.Set(dial, "dialobj", face);
        Scenes.Set(dial, "open", Scenes.Obj(up, "開いた引き出し"));
        for (int i = 0; i < 4; i++)
        {
            // Keys 0 to 3 sit 1.8 apart from x = -2.7 under the hidden 文字盤, so none can be tapped
            // until it is shown.
            var key = Scenes.Add<UpObjEvent>(face.transform, i.ToString(), new Vector3(-2.7f + 1.8f * i, 0f));
            var coll = key.gameObject.AddComponent<BoxCollider2D>();
            coll.size = new Vector2(1.6f, 1f);
            var tween = key.gameObject.AddComponent<TweenRotation>();
            tween.enabled = false;
            tween.duration = 0.1f;
            // A press passes the key's own tween to OnDial. When that 0.1 s tween finishes,
            // DialTweenFinish receives the key's collider.
            key.downevent.Add(new EventDelegate(dial, "OnDial", tween));
            tween.onFinished.Add(new EventDelegate(dial, "DialTweenFinish", coll));
        }
    }
}
