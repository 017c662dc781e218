// Stage22: ベッドの箱のトグルキー (押すたびに判定、状態 2 0 1 0) → 重し。TV のダンベルを白い棚の筋肉に置き、重しを足す
// → 白い棚の引き出しが開く → 俯瞰で鍵 → 脱出ドア
using System.Linq;
using TenkeyBase;
using UnityEngine;

public static class Stage22
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage22>();
        // The same three muscle states go to room 02 and to the white shelf close-up, so both
        // views use identical entry names.
        var kinniku = new[] { "筋肉(通常)", "-筋肉(ダンベル有り(未))", "-筋肉(ダンベル有り(完))" };
        s.Room("02", kinniku);
        // The shelf close-up adds the muscle close-up entry and the drawer-open state after the
        // three shared states.
        s.Up("白い棚", kinniku.Concat(new[] { "筋肉アップ:OnUpKinniku", "-引き出し開く" }).ToArray());
        s.Up("筋肉", "ダンベル置き場:OnSetKinniku", "-ダンベル(未完成):OnSetKinniku", "-ダンベル(完成)");
        s.Up("白い棚の引き出し(俯瞰)", "ドアの鍵:OnGetDoorKey");
        s.Up("ベッド", "箱:OnUpBox");
        s.Up("箱", "テンキー:OnBox", "-ダンベル有り:OnBox", "-ダンベル無し");
        s.Up("TV", "ダンベル(アイテム):OnGetDanbel");
        s.Item("ダンベル(アイテム)", "追加:OnDanbel", "-重し");
        s.Item("重し(アイテム)");
        s.Item("ドアの鍵");

        // トグルキー 0–3 (箱の手前に重ねて出る): 押すと絵が次の状態 (0→1→2→0)
        var pad = s.Tenkey<Tenkey2DtoToggle>(4, "エラーランプ", "正解ランプ");
        pad.transform.localPosition = new Vector3(0f, 0f, 29f);
        Scenes.Set(pad, "systemtype", 1);   // Sprite
        // Three digit sprites, one for each toggle state 0, 1 and 2.
        Scenes.Set(pad, "changesprites", s.Digits(3));
    }
}
