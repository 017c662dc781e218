// Stage21: TV の監視カメラ (区画をタップで拡大、拡大をタップで戻る) で暗号を見る → 部屋 01 のテンキー (St21_Tenkey:
// キー n はフラグ 2^(n-1)、まとめて 210 = キー 8 7 5 2) → 解錠 → 脱出ドア
using System.Collections.Generic;
using System.Linq;
using EscapeSystem;
using UnityEngine;

public static class Stage21
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage21>();
        s.Room("01", "テンキー:OnTenkey");
        var parts = new[] { "左上:OnSCameraLeftTop", "右上:OnSCameraRightTop", "左下:OnSCameraLeftBottom", "右下:OnSCameraRightBottom" };
        var tv = s.Up("TV", parts.Select(p => "-監視カメラ(" + p.Split(':')[0] + "):OnSCameraReturn").Prepend("監視カメラ(全体)").Concat(parts).ToArray()).transform;
        foreach (var p in parts) tv.Find(p.Split(':')[0]).parent = tv.Find("監視カメラ(全体)");   // 全体の画面の区画

        var up = s.Up("テンキー").transform;
        var pad = up.gameObject.AddComponent<St21_Tenkey>();
        var display = Scenes.Obj(up, "表示", new Vector3(0f, 4f)).transform;
        for (int i = 0; i < 4; i++) Scenes.Add<UI2DSprite>(display, "桁" + i);
        Scenes.Set(pad, "display", display);
        Scenes.Set(pad, "sprites", Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString() }).ToList());
        Scenes.Set(pad, "tenkeysysteminfo", Keypad(up, pad, 10));
    }

    /// <summary>
    /// テンキーのアップ (前のアップの手前に出る) にランプ (エラー、正解: 消えている) とキーを置き、ランプを返す。
    /// キー "0"… は押すと pad.OnTenKey(キー) (toggle ならキーを 2 つ渡す)、toggle でなければ Enter と Clear も
    /// </summary>
    public static List<GameObject> Keypad(Transform up, MonoBehaviour pad, int count, bool toggle = false)
    {
        up.localPosition += new Vector3(0f, 0f, -1f);
        var lamps = new List<GameObject> { Scenes.Obj(up, "エラーランプ"), Scenes.Obj(up, "正解ランプ") };
        lamps.ForEach(lamp => lamp.SetActive(false));
        var names = Enumerable.Range(0, count).Select(i => i.ToString()).Concat(toggle ? new string[0] : new[] { "Enter", "Clear" }).ToList();
        for (int i = 0; i < names.Count; i++)
        {
            var key = Scenes.Add<UI2DSprite>(up, names[i], new Vector3(-2.7f + 1.8f * (i % 4), 2f - 1.2f * (i / 4)));
            key.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.6f, 1f);
            key.gameObject.AddComponent<UpObjEvent>().downevent.Add(i >= count ? new EventDelegate(pad, "On" + names[i] + "Key")
                : toggle ? new EventDelegate(pad, "OnTenKey", key, key) : new EventDelegate(pad, "OnTenKey", key));
        }
        return lamps;
    }
}
