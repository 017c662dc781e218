// ステージのシーン (GameManager の階層) の組み立て。ステージごとに Stages/StageNN.cs の Build がこれを使う (Stage01.cs が見本):
//   var s = new StageBuilder<GameStage01>();   // 管理一式、部屋 01–04 とクリア背景、脱出ドア、家具とそのアップ画面、アイテム欄
//   s.Room("01", "テンキー:OnTenkey");         // 部屋のオブジェクト
//   s.Up("グラス", "鍵:OnGetDoorKey", "-鍵無し"); // アップ画面 (もうあれば子を足す)
//   s.Item("ドアの鍵");                        // アイテムのアップ画面 (3D、ジョイスティックで回る)
//   s.Label(s.Tenkey<Tenkey2D>(10, "エラーランプ", "成功ランプ", "Enter")); // テンキー: キー 0–9 と Enter、ランプ、表示
// タグの書き方: "タグ" はタップで CommonMethod.OnEvent (そのタグに SetEvent されたもの)、"タグ:Method" はステージの
// public メソッド、先頭の "-" は最初は非表示。オブジェクトの名前はタグ。置き場所は親ごとに 4 列のマス目で、
// タグが先に置いたもののかっこの前の名前で始まるなら同じマスに重ねる (後のものが手前で、タップを受ける)。
using System.Collections.Generic;
using System.Linq;
using EscapeSystem;
using GameExtention;
using TenkeyBase;
using UnityEngine;

/// <summary>
/// Each instance builds one GameManager hierarchy in the current scene. The constructor adds the
/// parts every stage shares, and the public methods then add one stage's room objects, up screens,
/// items and keypads on top.
/// </summary>
public class StageBuilder<T> where T : BaseGameManager
{
    /// <summary>アップ画面の置き場 (アップカメラの位置)。背景カメラは原点、UI は Scenes.UIArea</summary>
    public static readonly Vector3 UpArea = new Vector3(0f, -100f, 0f);

    /// <summary>家具のアップ画面と子 (ObjReference の各クラスが探すもの、タップで開くもの)</summary>
    static readonly string[][] furniture = {
        new[] { "冷蔵庫", "冷蔵庫の上扉", "冷蔵庫の下扉", "冷蔵庫の上扉(開いてる状態)", "冷蔵庫の下扉(開いてる状態)", "冷蔵庫の扉(両開き状態)", "冷蔵庫の上扉(開ける)", "冷蔵庫の下扉(開ける)" },
        new[] { "ソファ", "ソファのクッション", "クッション(移動した状態)" },
        new[] { "ベッド", "ベッドのクッション", "クッション(上げる)", "ベッドの下", "コンセント" }, new[] { "ベッドの下" }, new[] { "コンセント" },
        new[] { "カウンター", "カウンターの椅子", "カウンターの棚", "カウンターのシンク", "カウンターのIH" },
        new[] { "カウンターの椅子" }, new[] { "カウンターの棚" }, new[] { "カウンターのシンク", "カウンターのシンク(俯瞰)" }, new[] { "カウンターのシンク(俯瞰)" }, new[] { "カウンターのIH" },
        new[] { "白い棚", "白い棚の引き出し(開ける)" }, new[] { "白い棚の引き出し(開ける)", "白い棚の引き出し(俯瞰)" }, new[] { "白い棚の引き出し(俯瞰)" },
        new[] { "黒い棚" }, new[] { "TV" },
        new[] { "絵画", "左の絵画", "中央の絵画", "右の絵画" }, new[] { "左の絵画" }, new[] { "中央の絵画", "中央の絵画の裏" }, new[] { "右の絵画" }, new[] { "中央の絵画の裏" },
    };

    public readonly T Stage;
    readonly CommonMethod common;
    readonly UpScreenManager upscreen;
    readonly Transform views;
    /// <summary>
    /// For each parent, this holds the list of grid cells in placement order. Each cell holds the
    /// tags stacked in it, first tag first, and the cell's index fixes its column and row.
    /// </summary>
    readonly Dictionary<Transform, List<List<string>>> cells = new Dictionary<Transform, List<List<string>>>();

    public StageBuilder()
    {
        var gm = new GameObject("GameManager").transform;
        Stage = gm.gameObject.AddComponent<T>();
        gm.gameObject.AddComponent<ObjReferenceGroup>();
        common = Scenes.Add<CommonMethod>(gm, "CommonMethod");

        // カメラ: 背景は原点、アップはアップ置き場 (どちらも 1 単位 = 100 px)
        var cams = Scenes.Add<CameraController>(gm, "CameraController").transform;
        var bg = Scenes.Add<Camera>(cams, "BgCamera", new Vector3(0f, 0f, -10f));
        // The MainCamera tag makes Camera.main return this camera, which Program falls back to
        // when no BgCamera component is found.
        bg.tag = "MainCamera";
        bg.gameObject.AddComponent<BgCamera>();
        var up = Scenes.Add<Camera>(cams, "UpCamera", UpArea);
        up.gameObject.AddComponent<UpCamera>();
        // An orthographic size of 6.4 is half the view height, so each camera sees 12.8 units top
        // to bottom when orthographic.
        bg.orthographicSize = up.orthographicSize = 6.4f;

        // 部屋: 視点 01–04 (01 を表示)、その後にクリア背景
        views = Scenes.Add<BgObjManager>(gm, "BgObjManager").transform;
        // Each view is created once here, so later View calls find it; only 01 starts active.
        foreach (var v in new[] { "01", "02", "03", "04" }) View(v).gameObject.SetActive(v == "01");
        var clear = Group("ステージクリア", "ステージクリア");
        Scenes.Set(clear, "background", Scenes.Add<SpriteRenderer>(clear.transform, "Background").transform);
        clear.gameObject.SetActive(false);

        upscreen = Scenes.Add<UpScreenManager>(gm, "UpScreenManager", UpArea);
        var input = Scenes.Add<InputEventTrigger>(gm, "InputEventTrigger");
        // GetMask returns an int, so it is cast to LayerMask before being handed to Scenes.Set.
        Scenes.Set(input, "bgobjlayers", (LayerMask)LayerMask.GetMask("BgObj"));
        Scenes.Set(input, "upobjlayers", (LayerMask)LayerMask.GetMask("UpObj"));

        // アイテム欄: 画面下の UI の枠 Slot1–6
        var items = Scenes.Add<ItemManager>(gm, "ItemManager", Scenes.UIArea + new Vector3(0f, -420f));
        items.gameObject.layer = LayerMask.NameToLayer("UI");
        var slots = new List<UI2DSprite>();
        // Slots sit 100 px apart from x = -250 to 250 (i = 5 gives -250 + 500). Clicking one calls
        // OnItem on the ItemManager with that slot.
        for (int i = 0; i < 6; i++)
        {
            var slot = Scenes.Button(items.transform, "Slot" + (i + 1), -250f + 100f * i, 0f);
            slots.Add(Scenes.Click(slot, items, "OnItem", slot));
        }
        Scenes.Set(items, "slots", slots);

        // 脱出ドア: 開く (最後に StartEvent)、途中から開く、半開き (最後に StartSystemEvent)
        var door = Room("01", "脱出ドア").gameObject;
        var anima = door.AddComponent<Animator>();
        // Each animation state fires its event at its own end: at 1 s for the full opening and at
        // 0.5 s for the other two.
        anima.SetState("ドア開く", 1f, new AnimationEvent { time = 1f, functionName = "StartEvent" });
        anima.SetState("途中からドア開く", 0.5f, new AnimationEvent { time = 0.5f, functionName = "StartEvent" });
        anima.SetState("半開き", 0.5f, new AnimationEvent { time = 0.5f, functionName = "StartSystemEvent" });
        door.AddComponent<AddEventDelegate>();
        door.AddComponent<AddEventSystem>();

        // 家具
        Room("01", "白い棚");
        Room("02", "カウンター", "冷蔵庫");
        Room("03", "ソファ", "TV", "絵画");
        Room("04", "ベッド", "黒い棚");
        // Each furniture row is an up screen tag followed by its children. A one-entry row such as
        // 黒い棚 makes an up screen with no children, and tags like ベッドの下 appear both as a child and
        // as their own up screen.
        foreach (var f in furniture) Up(f[0], f.Skip(1).ToArray());
    }

    BgObjGroup Group(string location, string tag)
    {
        var group = Scenes.Add<BgObjGroup>(views, location == "部屋" ? tag : location);
        Scenes.Set(group, "_location", location);
        Scenes.Set(group, "_tag", tag);
        return group;
    }

    /// <summary>部屋の視点 ("01"–"04") のグループ</summary>
    public Transform View(string view)
    {
        // Looking the view up first means repeated calls with the same name share one group rather
        // than creating duplicates.
        return views.Find(view) ?? Group("部屋", view).transform;
    }

    /// <summary>視点に部屋のオブジェクトを置く。最後のものを返す</summary>
    public BgObjEvent Room(string view, params string[] tags)
    {
        // Returns null when no tags are given.
        BgObjEvent last = null;
        foreach (var tag in tags) last = Place<BgObjEvent>(View(view), tag);
        return last;
    }

    /// <summary>アップ画面 (2D) を作る。もうあれば子を足す</summary>
    public UpObj Up(string tag, params string[] children)
    {
        return Up(tag, UpObj.UpObjType.Normal, UpObj.DimensionType.Two, children);
    }

    /// <summary>アイテムのアップ画面 (3D: 表示中はジョイスティックで回る)</summary>
    public UpObj Item(string tag, params string[] children)
    {
        return Up(tag, UpObj.UpObjType.Item, UpObj.DimensionType.Three, children);
    }

    public UpObj Up(string tag, UpObj.UpObjType type, UpObj.DimensionType dimension, params string[] children)
    {
        // Up screens are keyed by tag. The first call creates the body and its PrefabObj entry,
        // and later calls with the same tag reuse them. Children are added on every call, so Up
        // with no children just returns the existing body.
        var prefab = upscreen.prefabs.Find(p => p.upobjtag == tag);
        if (prefab == null)
        {
            var body = UnityHost.CreatePrefab(tag).AddComponent<UpObj>();
            body.upobjtag = tag;
            body.upobjtype = type;
            body.dimensiontype = dimension;
            body.GetCameraData.position = new Vector3(0f, 0f, -25f);   // 3D (z = 25) を見るカメラもアップ置き場に
            if (dimension == UpObj.DimensionType.Two) body.transform.localPosition = new Vector3(0f, 0f, 30f);   // 2D は 3D の後ろ: 上に出たアイテムがタップを受ける
            upscreen.prefabs.Add(prefab = new UpScreenManager.PrefabObj { upobjtag = tag, body = body.gameObject });
        }
        foreach (var child in children) Place<UpObjEvent>(prefab.body.transform, child);
        return prefab.body.GetComponent<UpObj>();
    }

    // タグの書き方は先頭のコメント。downevent に繋ぐ (背景のタップは押した時だけ届く)
    E Place<E>(Transform parent, string spec) where E : MonoBehaviour
    {
        // TrimStart removes the leading '-' before the tag is split from the method name. "-鍵無し"
        // gives tag 鍵無し, hidden and handled by CommonMethod.OnEvent; "鍵:OnGetDoorKey" gives tag 鍵,
        // which calls OnGetDoorKey on the stage.
        var parts = spec.TrimStart('-').Split(':');
        string tag = parts[0];
        List<List<string>> grid;
        if (!cells.TryGetValue(parent, out grid)) cells[parent] = grid = new List<List<string>>();
        // A tag joins the first cell whose first tag, cut at '(', it starts with. After グラス(鍵入り),
        // the tag グラス(鍵無し) matches グラス and stacks on it, while 鍵 opens a new cell.
        var cell = grid.Find(c => tag.StartsWith(c[0].Split('(')[0]));
        if (cell == null) grid.Add(cell = new List<string>());
        cell.Add(tag);
        int i = grid.IndexOf(cell);
        // Column i % 4 gives x = -2.7, -0.9, 0.9 or 2.7, and row i / 4 steps y down by 1.2 from 4,
        // so cell 5 sits at (-0.9, 2.8). Each earlier tag in the same cell moves this one 0.1
        // toward negative z.
        var go = Scenes.Obj(parent, tag, new Vector3(-2.7f + 1.8f * (i % 4), 4f - 1.2f * (i / 4), -0.1f * (cell.Count - 1)));
        // A 1.6 by 1 box inside the 1.8 by 1.2 spacing leaves a gap between neighbouring cells.
        go.AddComponent<BoxCollider2D>().size = new Vector2(1.6f, 1f);
        if (spec.StartsWith("-")) go.SetActive(false);
        var ev = go.AddComponent<E>();
        Scenes.Set(ev, "eventtag", tag);
        // downevent is read by reflection, so E must have a public instance field of that name
        // that holds a List<EventDelegate>.
        var down = (List<EventDelegate>)typeof(E).GetField("downevent").GetValue(ev);
        down.Add(parts.Length > 1 ? new EventDelegate(Stage, parts[1]) : new EventDelegate(common, "OnEvent", ev));
        return ev;
    }

    // テンキー (StageNN.cs の Build が使う)

    /// <summary>アップ画面の中のタップできる子 (絵付き、名前 = タグ、親の手前)</summary>
    public UpObjEvent Key(Transform parent, string name, float x, float y)
    {
        // Key sits 0.5 in front of its parent. Unlike Place, it sets eventtag directly and adds no
        // event, so callers attach their own.
        var sprite = Scenes.Add<UI2DSprite>(parent, name, new Vector3(x, y, -0.5f));
        sprite.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
        var key = sprite.gameObject.AddComponent<UpObjEvent>();
        key.eventtag = name;
        return key;
    }

    /// <summary>
    /// アップ画面 "テンキー" に pad (P)、ランプ (エラー、成功の名前: 消えている)、4 列のキーを置く。キー "0"… (count 個) は押すと
    /// pad.OnTenKey(キーの絵) (Tenkey2DtoToggle なら絵を 2 つ渡す)、後の others は "Clear" なら pad.OnClearKey、ほか (Enter, OK) は pad.OnEnterKey
    /// </summary>
    public P Tenkey<P>(int count, string error, string success, params string[] others) where P : MonoBehaviour
    {
        // The keypad goes on the テンキー up screen, which is created on first use or reused if a
        // stage has already added children to it.
        var up = Up("テンキー").transform;
        var pad = up.gameObject.AddComponent<P>();
        bool toggle = pad is Tenkey2DtoToggle;
        // Tenkey2DtoToggle takes the lamps under tenkeyinfos; every other pad takes them under
        // tenkeysysteminfo.
        Scenes.Set(pad, toggle ? "tenkeyinfos" : "tenkeysysteminfo", Lamps(up, error, success));
        // Digit names come first, then the others. With count 10 and Clear, Enter, index 10 is
        // Clear at (0.9, -3.4) and index 11 is Enter at (2.7, -3.4).
        var names = Enumerable.Range(0, count).Select(i => i.ToString()).Concat(others).ToList();
        for (int i = 0; i < names.Count; i++)
        {
            var key = Key(up, names[i], -2.7f + 1.8f * (i % 4), -1f - 1.2f * (i / 4));
            var sprite = key.GetComponent<UI2DSprite>();
            // Any extra name other than Clear, such as Enter or OK, is wired to OnEnterKey.
            key.downevent.Add(i >= count ? new EventDelegate(pad, names[i] == "Clear" ? "OnClearKey" : "OnEnterKey")
                : toggle ? new EventDelegate(pad, "OnTenKey", sprite, sprite) : new EventDelegate(pad, "OnTenKey", sprite));
        }
        return pad;
    }

    /// <summary>ランプ (消えている)。テンキーには エラー、成功 の順</summary>
    public List<GameObject> Lamps(Transform up, params string[] names)
    {
        var lamps = names.Select(name => Scenes.Obj(up, name)).ToList();
        lamps.ForEach(lamp => lamp.SetActive(false));
        return lamps;
    }

    /// <summary>数字 0–(count-1) の絵</summary>
    public List<Sprite> Digits(int count)
    {
        return Enumerable.Range(0, count).Select(i => new Sprite { name = i.ToString() }).ToList();
    }

    /// <summary>押した数字を並べるラベル "表示" (Tenkey2D, St20_Tenkey: 4 桁)</summary>
    public void Label(MonoBehaviour pad)
    {
        Scenes.Set(pad, "display_label", Scenes.Add<UILabel>(pad.transform, "表示", new Vector3(0f, 3f)));
        Scenes.Set(pad, "labels", Enumerable.Range(0, 10).Select(i => i.ToString()).ToList());
        Scenes.Set(pad, "displaycount", 4);
    }

    /// <summary>押した数字の絵を並べる "表示" (Tenkey2DtoSprite, St21_Tenkey: 4 桁の絵 "桁0"…)</summary>
    public void Display(MonoBehaviour pad)
    {
        // The four empty UI2DSprite children 桁0 to 桁3 are created in order under 表示, and the pad
        // receives ten digit sprites named "0" to "9".
        var display = Scenes.Obj(pad.transform, "表示", new Vector3(0f, 3f)).transform;
        for (int i = 0; i < 4; i++) Scenes.Add<UI2DSprite>(display, "桁" + i);
        Scenes.Set(pad, "display", display);
        Scenes.Set(pad, "sprites", Digits(10));
    }
}
