// Stage20: 黒い棚 (04) のリンゴ、冷蔵庫 (02) の上の段のキウイ、シンクのレモンとナイフ → ナイフで果物を切ると中に数字
// (2 個に切ったキウイは上と下をタップするとそのアップ) →
// テンキー (01) に 4,3,7,5 か 4,3,5,7 → 脱出ドア
using UnityEngine;

/// <summary>
/// Builds stage 20's rooms, close-ups, items and keypad in order, all through the builder `s`,
/// which also supplies the target for the fridge and kiwi handlers.
/// </summary>
public static class Stage20
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage20>();
        s.Room("01", "テンキー:OnTenkey");
        s.Room("04", "レモン(アイテム):OnGetLemon");
        s.Up("黒い棚", "中央:OnGetApple");
        s.Up("カウンター", "レモン(アイテム):OnGetLemon");
        s.Up("カウンターの椅子", "レモン(アイテム):OnGetLemon");
        s.Up("カウンターのシンク", "レモン(アイテム):OnGetLemon");
        s.Up("カウンターのシンク(俯瞰)", "レモン(アイテム):OnGetLemon", "ナイフ(アイテム):OnGetKnif");
        var fridge = s.Up("冷蔵庫").transform;   // キウイは開いた上の段と、両方開いた扉の中
        // Each open-door state of the fridge gets its own kiwi key, and both keys call OnGetKiwi
        // on the stage. The two kiwi names differ only by the trailing 1.
        foreach (var (door, kiwi) in new[] { ("冷蔵庫の上扉(開いてる状態)", "キウイ(アイテム)"), ("冷蔵庫の扉(両開き状態)", "キウイ(アイテム)1") })
            s.Key(fridge.Find(door), kiwi, 0f, 0f).downevent.Add(new EventDelegate(s.Stage, "OnGetKiwi"));
        s.Item("リンゴ(アイテム)", "通常:OnApple", "-半分(斜め):OnApple", "-半分(正面):OnApple");
        // `halves` is the kiwi item's child that holds the two cut pieces. The top and bottom keys
        // below are placed under it.
        var halves = s.Item("キウイ(アイテム)", "通常:OnKiwi", "-半分(斜め):OnKiwi", "-半分(正面):OnKiwi", "-半分(2個)").transform.Find("半分(2個)");
        // Keys are placed half a unit above and below the centre, for example "キウイ上" at y 0.5
        // calling OnUpKiwiTop. Each piece also gets its own item, named "キウイ上(アイテム)" or
        // "キウイ下(アイテム)".
        foreach (var (half, method, y) in new[] { ("キウイ上", "OnUpKiwiTop", 0.5f), ("キウイ下", "OnUpKiwiBottom", -0.5f) })
        {
            s.Key(halves, half, 0f, y).downevent.Add(new EventDelegate(s.Stage, method));
            s.Item(half + "(アイテム)");
        }
        s.Item("レモン(アイテム)", "通常:OnLemon", "-半分(斜め):OnLemon", "-半分(正面):OnLemon");
        s.Item("ナイフ(アイテム)");

        // テンキー: 押した数字がラベルに並ぶ (空の時はヒント)
        var pad = s.Tenkey<St20_Tenkey>(10, "エラー", "成功", "Clear", "Enter");
        s.Label(pad);
        // The hint object sits 2 units above the keypad's origin.
        Scenes.Set(pad, "hint", Scenes.Obj(pad.transform, "ヒント", new Vector3(0f, 2f)));
    }
}
