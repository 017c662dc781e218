// Stage05: 風車 (アイテム) を窓に付け、コンセントを入れると扇風機と風車が回る → 冷蔵庫の下扉のトグルキー (0010) → ニッパー
// → コンセントを切って扇風機の蓋の針金を切り、蓋を外す → 鍵 → 脱出ドア
using System.Collections.Generic;
using TenkeyBase;
using UnityEngine;

public static class Stage05
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage05>();
        // Windmill adds a hidden, stopped 羽根 under the window placed in view 02.
        Windmill(s.Room("02", "窓:OnWindow").transform);
        s.Room("03", "扇風機:OnFan");
        s.Room("04", "風車:OnGetWindMill");
        s.Up("カウンター", "風車:OnGetWindMill");
        s.Up("カウンターの棚", "風車:OnGetWindMill");
        // Find returns the child that Place named 風車 inside the 窓 up screen.
        Windmill(s.Up("窓", "風車:OnSetWindMill").transform.Find("風車"));
        var bed = s.Up("ベッド", "風車:OnBedtoWindow", "-コンセントオン").transform;
        Windmill(bed.Find("風車"));
        // コンセントオン starts with コンセント, which the constructor already placed in the ベッド up screen, so
        // it is stacked just in front of it.
        bed.Find("コンセントオン").GetComponent<Collider2D>().enabled = false;   // 差したプラグの絵: タップはコンセントへ
        s.Up("コンセント", "オフ:OnConcent", "-オン:OnConcent");
        var fan = s.Up("扇風機", "ファン(鍵有り):OnGetDoorKey", "-ファン(鍵無し)", "蓋(針金有り):OnFanLid", "-蓋(針金無し):OnFanLid").transform;
        Tween(fan.Find("ファン(鍵有り)").gameObject);
        // ニッパーは下扉を開けると見える
        var freezer = s.Up("冷蔵庫", "ニッパー1:OnGetNipper", "ニッパー2:OnGetNipper").transform;
        // Each nipper is then active in the hierarchy only while its door-state parent is.
        freezer.Find("ニッパー1").parent = freezer.Find("冷蔵庫の下扉(開いてる状態)");
        freezer.Find("ニッパー2").parent = freezer.Find("冷蔵庫の扉(両開き状態)");
        s.Item("風車(アイテム)", "風車の表:OnWindMillFront", "-風車の裏:OnWindMillBack", "-風車の裏のアップ:OnWindMillBackZoom");
        s.Item("ニッパー(アイテム)");
        s.Item("ドアの鍵");

        // 下扉のトグルキー (冷蔵庫の手前に重ねて出る): キー 0–3 は押すと反転、OK で判定
        var pad = s.Tenkey<Tenkey2DtoToggle>(4, "エラーランプ", "正解ランプ", "OK");
        // The keypad body moves to z 29, one unit in front of the 30 that Up gives 2D up screens.
        pad.transform.localPosition = new Vector3(0f, 0f, 29f);
        Scenes.Set(pad, "changesprites", new List<Sprite>());
    }

    // 風車の羽根 (窓に付けると表示、コンセントで回る)
    static void Windmill(Transform parent)
    {
        var blade = Scenes.Obj(parent, "羽根");
        Tween(blade);
        blade.SetActive(false);
    }

    static void Tween(GameObject go)
    {
        // The loop tween turns to 360 on z but stays disabled until something enables it.
        var tween = go.AddComponent<TweenRotation>();
        tween.style = UITweener.Style.Loop;
        tween.to = new Vector3(0f, 0f, 360f);
        tween.enabled = false;
    }
}
