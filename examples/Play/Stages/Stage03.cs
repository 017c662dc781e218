// Stage03: 部屋 01 のテンキー (Tenkey2D) に 1234 → 解錠 → 脱出ドア
using System.Collections.Generic;
using System.Linq;
using EscapeSystem;
using TenkeyBase;
using UnityEngine;

public static class Stage03
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage03>();
        s.Room("01", "テンキー:OnTenkey");
        var up = s.Up("テンキー").transform;
        var pad = up.gameObject.AddComponent<Tenkey2D>();
        var lamps = new List<GameObject> { Scenes.Obj(up, "エラーランプ"), Scenes.Obj(up, "正解ランプ") };
        lamps.ForEach(lamp => lamp.SetActive(false));
        Scenes.Set(pad, "tenkeysysteminfo", lamps);
        Scenes.Set(pad, "displaycount", 4);
        Scenes.Set(pad, "display_label", Scenes.Add<UILabel>(up, "表示", new Vector3(0f, 4f)));
        Scenes.Set(pad, "labels", Enumerable.Range(0, 10).Select(i => i.ToString()).ToList());
        // キー 0–9、クリア、エンター
        for (int i = 0; i < 12; i++)
        {
            var key = Scenes.Add<UI2DSprite>(up, i < 10 ? i.ToString() : i == 10 ? "Clear" : "Enter", new Vector3(-2.7f + 1.8f * (i % 4), 2f - 1.2f * (i / 4)));
            key.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.6f, 1f);
            key.gameObject.AddComponent<UpObjEvent>().downevent.Add(i < 10 ? new EventDelegate(pad, "OnTenKey", key) : new EventDelegate(pad, i == 10 ? "OnClearKey" : "OnEnterKey"));
        }
    }
}
