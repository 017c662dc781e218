// Stage18: 黒い棚 (04) のカップ → シンクで水を汲んでチューブ (04) に 3 回注ぐ → 浮いたボール → ボールをカップ (02) に入れると
// 白い棚の筋肉が時間をかけて玉を転がす (ヒント) → テンキー 4,3,1,4 → 脱出ドア
using System.Collections.Generic;
using System.Linq;
using EscapeSystem;
using TenkeyBase;
using UnityEngine;

public static class Stage18
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage18>();
        s.Room("01", "テンキー:OnTenkey");
        s.Room("02", "カップ(ボール無し):OnSetBall", "-カップ(ボール有り)");
        var bgtube = s.Room("04", "チューブ:OnUpTube").transform;
        s.Up("黒い棚", "カップ(アイテム):OnGetCup");
        s.Up("カウンターのシンク", "蛇口:OnFaucet");
        s.Up("白い棚の引き出し(俯瞰)", "カップ(ボール無し)", "-カップ(ボール有り)");
        s.Item("カップ(アイテム)", "空", "-水入り");
        s.Item("ボール(アイテム)");
        var tube = s.Up("チューブ", "注ぐ:OnWaterInjection", "水位").transform.Find("水位");
        for (int i = 0; i < 4; i++)
        {
            Scenes.Obj(bgtube, "チューブの水" + i).SetActive(false);
            Scenes.Obj(tube, "水位" + i).SetActive(false);
        }
        Key(tube.GetChild(2), "ボール", 0f, 0f).downevent.Add(new EventDelegate(s.Stage, "OnGetBall"));
        var kinniku = s.Up("白い棚", "筋肉").transform.Find("筋肉");
        for (int i = 0; i < 8; i++) Scenes.Obj(kinniku, "筋肉" + i).SetActive(false);

        var body = s.Up("テンキー").transform;
        var pad = body.gameObject.AddComponent<Tenkey2DtoSprite>();
        Scenes.Set(pad, "tenkeysysteminfo", Keypad(body, pad));
        Scenes.Set(pad, "sprites", Digits());
        var display = Scenes.Obj(body, "表示", new Vector3(0f, 3f)).transform;
        for (int i = 0; i < 4; i++) Scenes.Add<UI2DSprite>(display, "桁" + i);
        Scenes.Set(pad, "display", display);
    }

    /// <summary>アップ画面の中のタップできる子 (名前 = タグ、親の手前)。Stage19, 20 も使う</summary>
    public static UpObjEvent Key(Transform parent, string name, float x, float y)
    {
        var sprite = Scenes.Add<UI2DSprite>(parent, name, new Vector3(x, y, -0.5f));
        sprite.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
        var key = sprite.gameObject.AddComponent<UpObjEvent>();
        key.eventtag = name;
        return key;
    }

    /// <summary>テンキーのキー 0–9 (押すと OnTenKey(キー))、Enter、Clear。ランプ (エラー、成功: 非表示) を返す</summary>
    public static List<GameObject> Keypad(Transform body, MonoBehaviour pad)
    {
        for (int i = 0; i < 10; i++)
        {
            var key = Key(body, i.ToString(), -2.4f + 1.2f * (i % 5), -1f - 1.2f * (i / 5));
            key.downevent.Add(new EventDelegate(pad, "OnTenKey", key.GetComponent<UI2DSprite>()));
        }
        Key(body, "Clear", -1.2f, -3.4f).downevent.Add(new EventDelegate(pad, "OnClearKey"));
        Key(body, "Enter", 1.2f, -3.4f).downevent.Add(new EventDelegate(pad, "OnEnterKey"));
        return Lamps(body);
    }

    /// <summary>数字 0–9 の絵</summary>
    public static List<Sprite> Digits()
    {
        return Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString() }).ToList();
    }

    /// <summary>ランプ (エラー、成功: 非表示)</summary>
    public static List<GameObject> Lamps(Transform body)
    {
        var lamps = new List<GameObject> { Scenes.Obj(body, "エラー"), Scenes.Obj(body, "成功") };
        lamps.ForEach(lamp => lamp.SetActive(false));
        return lamps;
    }
}
