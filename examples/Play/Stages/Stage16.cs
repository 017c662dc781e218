// Stage16: プレート → 壁の暗号に置く (1210) → テンキーに入れて解錠 → ドア
using System.Collections.Generic;
using System.Linq;
using EscapeSystem;
using TenkeyBase;

public static class Stage16
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage16>();
        s.Room("01", "テンキー:OnTenkey");
        s.Room("02", "暗号(プレート無し):OnSetPlate", "-暗号(プレート有り):OnWallCode");
        s.Room("04", "プレート(アイテム):OnGetPlate");
        s.Up("ソファ", "プレート(アイテム):OnGetPlate");
        s.Up("暗号", "-プレート(アイテム)");
        s.Item("プレート(アイテム)");
        s.Item("ドアの鍵");

        // テンキー: 数字キー "0"–"9"、Enter、Clear、表示、ランプ (エラー、成功)
        var digits = Enumerable.Range(0, 10).Select(i => i.ToString()).ToList();
        var up = s.Up("テンキー", digits.Concat(new[] { "Enter", "Clear" }).ToArray()).transform;
        var pad = up.gameObject.AddComponent<Tenkey2D>();
        Scenes.Set(pad, "display_label", Scenes.Add<UILabel>(up, "表示"));
        Scenes.Set(pad, "labels", digits);
        Scenes.Set(pad, "displaycount", 4);
        var lamps = new List<UnityEngine.GameObject> { Scenes.Obj(up, "エラーランプ"), Scenes.Obj(up, "成功ランプ") };
        lamps.ForEach(lamp => lamp.SetActive(false));
        Scenes.Set(pad, "tenkeysysteminfo", lamps);
        foreach (var key in up.GetComponentsInChildren<UpObjEvent>(true))
            key.downevent.Add(key.name == "Enter" ? new EventDelegate(pad, "OnEnterKey") : key.name == "Clear" ? new EventDelegate(pad, "OnClearKey")
                : new EventDelegate(pad, "OnTenKey", key.gameObject.AddComponent<UI2DSprite>()));
    }
}
