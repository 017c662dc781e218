/*
 * Builds small object trees in code to exercise single widgets: keypads, a tablet, a slider, a
 * pull light, a lever pad, camera helpers, a label copier, sprite asset swapping and a download
 * progress bar. Helpers create GameObjects, set serialized fields by name through Scenes.Set, and
 * wire keys with EventDelegate, so that ButtonDown and ButtonUp call the widget's handler as the
 * scenes do. Widgets whose Awake or OnEnable need those fields are built inside Scene, which sets
 * the fields before loading. Report records the key list each widget passes to its callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EscapeSystem;
using GameExtention;
using TenkeyBase;
using UnityEngine;
using Xunit;

// シーンに置かれた小物 (テンキー類・カメラ・ラベル・アセット差し替え) をシーンと同じ組み方で動かす
public class WidgetTests : GameTest
{
    /// <summary>
    /// The last list a widget reported. Tests set it to null beforehand to prove that no report
    /// came.
    /// </summary>
    List<int> got;
    /// <summary>
    /// Copies the list so that later changes the widget makes to its own list do not alter what the
    /// test saw.
    /// </summary>
    void Report(List<int> keys) { got = new List<int>(keys); }

    // シリアライズフィールドの設定 (Scenes.Set) を続けて書けるように
    static T Set<T>(T o, string field, object value) { Scenes.Set(o, field, value); return o; }

    // シーンとして読み込む: フィールド設定の後に Awake/OnEnable
    static void Scene(Action build) { UnityHost.RegisterScene("Widgets", build); UnityHost.Load("Widgets"); }

    static GameObject Go(string name, Component parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // Passing false keeps the child's local transform as created rather than preserving its
        // world position.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        // Objects created inactive let a test check that the widget switches them on.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Component parent = null, bool active = true) where T : Component { return Go(name, parent, active).AddComponent<T>(); }

    // シーンの配線: キー (押す・離すのアニメーション付き) の押下・離しでウィジェットのメソッドを呼ぶ
    static UpObjEvent Key(string name, MonoBehaviour pad, string down, string up)
    {
        // The key is a child of the pad and gets an Animator for its press and release animations.
        var key = Add<UpObjEvent>(name, pad);
        key.gameObject.AddComponent<Animator>();
        // Each delegate calls the pad method with the given name and passes the key object as its
        // argument.
        key.downevent.Add(new EventDelegate(pad, down, key));
        key.upevent.Add(new EventDelegate(pad, up, key));
        return key;
    }

    static void Press(UpObjEvent key) { key.ButtonDown(); key.ButtonUp(); }

    [Fact]
    public void Tenkey_ReportsDigitsOnEnter_RedLampFlashes()
    {
        var pad = Add<Tenkey>("Tenkey");
        var lamps = new List<UpObjEvent> { Add<UpObjEvent>("Red", pad, false), Add<UpObjEvent>("Green", pad, false) };
        Set(pad, "tenkeylamps", lamps);
        // Keys Key0 to Key10; Key10 acts as Enter.
        var keys = Enumerable.Range(0, 11).Select(i => Key("Key" + i, pad, "OnTenKey", "UpTenKey")).ToList();
        pad.SetEvent(Report);

        // Pressing 1, 0 and Enter reports [1, 0].
        Press(keys[1]); Press(keys[0]); Press(keys[10]);
        Assert.Equal(new[] { 1, 0 }, got);

        // The red lamp lights at once and is off again within 0.15 seconds.
        pad.StartCoroutine(pad.ITenkeyLampActive(Tenkey.TenkeyLamp.Red));
        Assert.True(lamps[0].IsActive);
        UnityHost.Run(0.15f);
        Assert.False(lamps[0].IsActive);

        // Init drops the earlier digits, so only 7 is reported.
        pad.Init(); Press(keys[7]); Press(keys[10]);
        Assert.Equal(new[] { 7 }, got);
        pad.SetLampActive(Tenkey.TenkeyLamp.Green, true);
        Assert.True(lamps[1].IsActive);
    }

    [Fact]
    public void TextureTenkey_KeysCycleTheirTexture_EnterReportsIndices()
    {
        TextureTenkey pad = null; List<Renderer> frames = null; List<UpObjEvent> keys = null;
        var fonts = Enumerable.Range(0, 3).Select(i => new Texture2D(8, 8)).ToList();
        Scene(() => {
            pad = Add<TextureTenkey>("Tenkey");
            frames = new List<Renderer> { Add<Renderer>("1", pad), Add<Renderer>("2", pad) };
            Set(Set(pad, "fonts", fonts), "keys", frames);
            keys = new[] { "Key1", "Key2", "Key10" }.Select(n => Key(n, pad, "OnTenKey", "UpTenKey")).ToList();
        });
        pad.SetEvent(Report);

        // Key1 pressed twice moves frame 0 to texture index 2, and Key2 once moves frame 1 to
        // index 1. A third Key1 press passes the last texture and wraps to 0, so Enter reports [0,
        // 1].
        Press(keys[0]); Press(keys[0]); Press(keys[1]);
        Assert.Same(fonts[2], frames[0].material.mainTexture);
        Press(keys[0]);   // 最後の次は最初に戻る
        Assert.Same(fonts[0], frames[0].material.mainTexture);
        Press(keys[2]);
        Assert.Equal(new[] { 0, 1 }, got);
    }

    [Fact]
    public void ToggleTenkey_KeysToggleColour_ReportEachPress_IgnoredWhenInactive()
    {
        ToggleTenkey pad = null; UpObjEvent lamp = null; List<Renderer> frames = null; List<UpObjEvent> keys = null;
        Scene(() => {
            pad = Add<ToggleTenkey>("Tenkey");
            lamp = Add<UpObjEvent>("Green", pad, false);
            frames = Enumerable.Range(0, 3).Select(i => Add<Renderer>("Frame" + i, pad)).ToList();
            Set(Set(pad, "greenlamp", lamp), "keys", frames);
            keys = Enumerable.Range(1, 3).Select(i => Key("Key" + i, pad, "OnTenKey", "UpTenKey")).ToList();
        });
        pad.SetEvent(Report);

        // Key2 toggles the second frame. Each report is the full state of all three keys, so it
        // reads [0, 1, 0], and the frame turns gray; a second press turns it back to white and all
        // zeros.
        Press(keys[1]);
        Assert.Equal(new[] { 0, 1, 0 }, got);
        Assert.Equal(Color.gray, frames[1].material.color);
        Press(keys[1]);
        Assert.Equal(new[] { 0, 0, 0 }, got);
        Assert.Equal(Color.white, frames[1].material.color);

        // With IsKeyActive false, a press gives no report.
        pad.IsKeyActive = false; got = null;
        Press(keys[0]);
        Assert.Null(got);
        pad.SetLampActive(true);
        Assert.True(lamp.IsActive);
    }

    [Fact]
    public void Tablet_KeyReportsOncePerPress_EffectFollowsKey_AlertRuns()
    {
        var pad = Add<Tablet>("Tablet");
        var effect = Go("Effect", pad, false).transform;
        var alerts = new List<GameObject> { Go("Alert", pad, false), Go("Answer", pad, false) };
        Set(Set(pad, "pusheffect", effect), "effects", alerts);
        var keys = Enumerable.Range(1, 3).Select(i => Key("Key" + i, pad, "OnKey", "UpKey")).ToList();
        pad.SetEvent(Report);

        keys[0].ButtonDown(); keys[0].ButtonDown();   // 押したままの二度目は数えない
        Assert.Equal(new[] { 1 }, got);
        // The press effect is moved under the pressed key.
        Assert.True(effect.gameObject.activeSelf && effect.parent == keys[0].transform);
        keys[0].ButtonUp();
        Assert.False(effect.gameObject.activeSelf);
        // The reported value is the key's number, not its index, and reports add to the same list:
        // [1, 3].
        keys[2].ButtonDown();
        Assert.Equal(new[] { 1, 3 }, got);

        bool done = false;
        // The alert coroutine shows the first effect and hides the press effect. After 0.5 seconds
        // it hides the alert and runs the callback.
        pad.StartCoroutine(pad.IAlertActive(() => done = true));
        Assert.True(alerts[0].activeSelf);
        Assert.False(effect.gameObject.activeSelf);
        UnityHost.Run(0.5f);
        Assert.False(alerts[0].activeSelf);
        Assert.True(done);
    }

    [Fact]
    public void SliderTab_KeysStepTabThroughPoints_Key10Reports()
    {
        SliderTab pad = null; List<UpObjEvent> keys = null; List<Transform> points = null;
        Scene(() => {
            pad = Add<SliderTab>("Slider");
            points = Enumerable.Range(0, 3).Select(i => { var t = Go("P" + i, pad).transform; t.position = new Vector3(0, i, 0); return t; }).ToList();
            var tabpoints = Enumerable.Range(0, 2).Select(i => new SliderTab.Point { points = points }).ToList();
            Set(Set(pad, "tabpoints", tabpoints), "tenkeylamps", new List<UpObjEvent>());
            keys = new[] { "Key1", "Key2", "Key10" }.Select(n => Key(n, pad, "OnSliderTab", "UpSliderTab")).ToList();
        });
        pad.SetEvent(Report);

        // Two Key1 presses move its tab from point 0 to point 2; a third wraps it back to point 0.
        // Key2 then moves once to point 1, so Key10 reports [0, 1].
        Press(keys[0]); Press(keys[0]);
        Assert.Equal(points[2].position, keys[0].Position);
        Press(keys[0]);   // 最後の点の次は最初の点
        Assert.Equal(points[0].position, keys[0].Position);
        Press(keys[1]);
        Press(keys[2]);
        Assert.Equal(new[] { 0, 1 }, got);
    }

    [Fact]
    public void ElectricLight_PullStepsHeight_ReportsCounts()
    {
        var light = Add<ElectricLight>("Light");
        Set(light, "heights", new List<float> { 0f, -1f, -2f });
        var cable = Add<UpObjEvent>("1", light);
        // A BoxCollider gives GetColl something to turn off during the pull.
        cable.gameObject.AddComponent<BoxCollider>();
        cable.downevent.Add(new EventDelegate(light, "DownCable", cable));
        bool ended = false;
        light.SetEvent(Report);
        light.SetEndEvent(() => ended = true);

        // The first pull reports [0, 1, 0] and starts moving the cable toward -1. Its collider
        // stays off until the move ends 0.3 seconds later, when the end callback runs.
        cable.ButtonDown();
        Assert.Equal(new[] { 0, 1, 0 }, got);
        Assert.False(cable.GetColl.enabled);
        UnityHost.Run(0.3f);
        Assert.Equal(-1f, cable.LocalPosition.y, 3);
        Assert.True(cable.GetColl.enabled && ended);

        // Two more pulls go through -2 and wrap back to height 0, which reports [0, 0, 0].
        cable.ButtonDown(); UnityHost.Run(0.3f);
        cable.ButtonDown(); UnityHost.Run(0.3f);
        Assert.Equal(new[] { 0, 0, 0 }, got);
        Assert.Equal(0f, cable.LocalPosition.y, 3);
    }

    [Fact]
    public void St25Tenkey_ToggleReportedAfterPress_IgnoredWhileDown()
    {
        var pad = Add<St25_Tenkey>("Tenkey");
        // Each button has a visible Key sprite and a hidden Push sprite.
        SpriteRenderer[] Button(string n) { var g = Go(n, pad); return new[] { Add<SpriteRenderer>("Key", g.transform), Add<SpriteRenderer>("Push", g.transform, false) }; }
        var b5 = Button("5"); var b3 = Button("3");
        pad.Init(Report);

        // A press shows Push in place of Key. After 0.1 seconds the key returns, turns red, and an
        // 18-entry report arrives with only index 5 set.
        pad.OnKeyDown(b5[0], b5[1]);
        pad.OnKeyDown(b5[0], b5[1]);   // 押している間は無視
        Assert.False(b5[0].gameObject.activeSelf);
        Assert.True(b5[1].gameObject.activeSelf);
        Assert.Null(got);
        UnityHost.Run(0.1f);
        Assert.Equal(Enumerable.Range(0, 18).Select(i => i == 5 ? 1 : 0), got);
        Assert.Equal(Color.red, b5[0].color);
        Assert.True(b5[0].gameObject.activeSelf);
        Assert.False(b5[1].gameObject.activeSelf);

        // With IsAnswer set, further presses give no report.
        pad.IsAnswer = true; got = null;
        pad.OnKeyDown(b3[0], b3[1]);
        UnityHost.Run(0.1f);
        Assert.Null(got);
    }

    [Fact]
    public void TenkeyLever_LeversStepThroughPoints_ErrorLampLocksKeys()
    {
        TenkeyLever pad = null; UI2DSprite lever = null; List<GameObject> lamps = null; List<Transform> points = null;
        Scene(() => {
            // Built inactive, like a close-up, so Init runs before the pad is first shown.
            pad = Add<TenkeyLever>("Lever", null, false);   // アップ画面と同じく隠れたまま初期化する
            lever = Add<UI2DSprite>("0", pad);
            lever.gameObject.AddComponent<BoxCollider2D>();
            Add<UI2DSprite>("1", pad).gameObject.AddComponent<BoxCollider2D>();
            Add<BoxCollider2D>("OK", pad);
            // Each lever uses the point parent with its own index: lever 0 has two points under
            // Points0, and lever 1 has one point under Points1.
            var parents = Enumerable.Range(0, 2).Select(i => Go("Points" + i).transform).ToList();
            points = Enumerable.Range(0, 2).Select(i => { var t = Go("P" + i, parents[0]).transform; t.position = new Vector3(i, 5, 0); return t; }).ToList();
            Go("P", parents[1]);
            lamps = new List<GameObject> { Go("Err", pad, false), Go("Success", pad, false) };
            Set(Set(pad, "target_parents", parents), "tenkeyinfos", lamps);
        });
        pad.Init(Report);
        pad.gameObject.SetActive(true);
        var colls = pad.GetComponentsInChildren<Collider2D>();

        // Lever 0 steps to point 1, and the report holds each lever's position index: [1, 0].
        pad.OnLever(lever);
        Assert.Equal(points[1].position, lever.transform.position);
        Assert.Equal(new[] { 1, 0 }, got);
        pad.OnLever(lever);   // 最後の点の次は最初の点
        Assert.Equal(points[0].position, lever.transform.position);
        Assert.Equal(new[] { 0, 0 }, got);

        // The error lamp turns on and every collider, both levers and OK, turns off; after 0.5
        // seconds all are restored. The success lamp keeps them off.
        pad.TenkeyErr();
        Assert.True(lamps[0].activeSelf && colls.All(c => !c.enabled));
        UnityHost.Run(0.5f);
        Assert.True(!lamps[0].activeSelf && colls.All(c => c.enabled));
        pad.SetLampActive(TenkeySystemInfo.Success, true);
        Assert.True(lamps[1].activeSelf && colls.All(c => !c.enabled));

        Set(pad, "tenkeyinfos", new List<GameObject>());   // ランプ無しでも、表示し直すとキーが戻る
        pad.gameObject.SetActive(false);
        pad.gameObject.SetActive(true);
        Assert.True(colls.All(c => c.enabled));
    }

    [Fact]
    public void CameraFOV_SetsFieldOfViewFromScreenHeight()
    {
        var cam = Add<Camera>("Camera");
        cam.gameObject.AddComponent<CameraFOV>();
        UnityHost.Step();
        // The field of view grows with screen height: 960 pixels gives 115, and 480 gives 57.5.
        Assert.Equal(115f * Screen.height / 960f, cam.fieldOfView, 3);
    }

    [Fact]
    public void UILabelCopy_CopiesOnceThenDisables()
    {
        var label = Add<UILabel>("Label");
        var source = Add<UILabel>("Base");
        source.text = "ヒント";
        var copy = Set(Set(Add<UILabelCopy>("Copy"), "label", label), "copybase", source);
        // One frame copies the text and then disables the copier, so later changes to the source
        // are not followed.
        UnityHost.Step();
        Assert.Equal("ヒント", label.text);
        Assert.False(copy.enabled);
        source.text = "答え";
        UnityHost.Step();
        Assert.Equal("ヒント", label.text);
    }

    [Fact]
    public void SpriteAssetChange_ReplacesSpriteWithLoadedAssetOfThatName()
    {
        var data = ScriptableObject.CreateInstance<AssetBundleData>();
        var bg = new Sprite { name = "bg_hd" }; var btn = new Sprite { name = "btn_hd" };
        // Sprites are stored under two asset paths.
        data.AddData("sprite/room", bg); data.AddData("sprite/ui", btn);

        var render = Add<SpriteRenderer>("Bg");
        render.sprite = new Sprite { name = "bg_hd" };
        // With auto_index 1, the sprite is replaced on Start by the loaded asset with the same
        // name as the current sprite.
        Set(render.gameObject.AddComponent<SpriteAssetChange>(), "auto_index", 1);
        var ui = Add<UI2DSprite>("Button");
        // filename names the asset for this UI sprite. With popup_index 1, it is loaded only when
        // SpriteAssetLoad is called.
        var uichange = Set(Set(ui.gameObject.AddComponent<SpriteAssetChange>(), "filename", "btn_hd"), "popup_index", 1);
        var missing = Add<SpriteRenderer>("Missing");
        var old = missing.sprite = new Sprite { name = "none" };
        var misschange = Set(missing.gameObject.AddComponent<SpriteAssetChange>(), "assetlevel", "none");

        UnityHost.Step();   // auto_index 1 は Start で読み込む
        Assert.Same(bg, render.sprite);
        uichange.SpriteAssetLoad();
        Assert.Same(btn, ui.sprite2D);
        misschange.SpriteAssetLoad();   // 名前もレベルのタグもない: そのまま
        Assert.Same(old, missing.sprite);
    }

    [Fact]
    public void DLProgressBar_ShowsPercentAndFill_HidesAfterWait()
    {
        var bar = Add<DLProgressBar>("Progress");
        var body = Go("Body", bar).transform;
        var label = Add<UILabel>("Label", body);
        var fill = Add<UI2DSprite>("Bar", body);
        Set(Set(Set(bar, "body", body.gameObject), "progresslabel", label), "progressbar", fill);

        bar.ProgressUpdate(2, 5);
        Assert.Equal("50.00%", label.text);
        Assert.Equal(0.5f, fill.fillAmount);
        // After ProgressEnd, the bar is still visible at 0.2 seconds and hidden by 0.3.
        bar.ProgressEnd();
        UnityHost.Run(0.2f);
        Assert.True(bar.IsActive);
        UnityHost.Run(0.1f);
        Assert.False(bar.IsActive);
    }

    [Fact]
    public void CameraOption_SetParams_RecordsCameraUnderParent()
    {
        var parent = Go("Points").transform;
        Go("01", parent);
        var cam = Add<Camera>("Camera");
        cam.fieldOfView = 40f;
        cam.transform.position = new Vector3(1, 2, -10);
        cam.transform.localRotation = Quaternion.Euler(10, 20, 0);
        var option = Add<CameraOption>("Option");
        // The option becomes a child of the parent and copies the camera's position, local
        // rotation and field of view. It is named after its place among the children: the parent
        // already holds "01", so it becomes "02".
        option.SetParams(parent, cam.gameObject.AddComponent<BaseCamera>());

        Assert.Same(parent, option.transform.parent);
        Assert.Equal(cam.transform.position, option.transform.position);
        Assert.Equal(cam.transform.localRotation, option.transform.localRotation);
        Assert.Equal(40f, option.FOV);
        Assert.Equal("02", option.name);
    }
}
