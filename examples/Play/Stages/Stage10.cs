// Stage10: 懐中電灯を点けてスティックを伸ばす → ベッドの下のブロック → ブロックを 1,0,0,1,0,1,0,0 に押す → テンキーに入れて解錠 → ドア
using EscapeSystem;
using TenkeyBase;
using UnityEngine;

public static class Stage10
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage10>();
        // Both テンキー tags share the text before '(' and stack in one cell, with the hidden one in
        // front.
        s.Room("01", "テンキー(ブロック無し):OnTenkey", "-テンキー(ブロック有り):OnTenkey");
        s.Room("02", "懐中電灯:OnGetLight");
        s.Up("ベッド", "懐中電灯:OnGetLight");
        s.Up("TV", "スティック:OnGetStick");
        s.Up("ベッドの下", "ブロック(暗):OnGetBlock", "-ブロック(明):OnGetBlock");
        s.Item("懐中電灯(アイテム)", "OFF:OnLight", "-ON:OnLight");
        s.Item("スティック(アイテム)", "ショート:OnStick", "-ロング:OnStick");

        // テンキー: ブロックの差し込み口と、表示・ランプ (エラー、成功)
        var pad = s.Up("テンキー", "ブロック(無し):OnTenkey", "-ブロック(有り):OnTenkey").gameObject.AddComponent<Tenkey2D>();
        Scenes.Set(pad, "display_label", Scenes.Add<UILabel>(pad.transform, "表示"));
        Scenes.Set(pad, "tenkeysysteminfo", s.Lamps(pad.transform, "エラーランプ", "成功ランプ"));

        // ブロック: ボタン "0"–"7" (押すと絵が消える)
        var up = s.Item("ブロック(アイテム)", "0", "1", "2", "3", "4", "5", "6", "7");
        var block = up.gameObject.AddComponent<St10_Block>();
        // The eight buttons were placed without a method, so each press also keeps the
        // CommonMethod.OnEvent delegate that Place added. The block methods receive the button's
        // own new SpriteRenderer.
        foreach (var button in up.GetComponentsInChildren<UpObjEvent>(true))
        {
            var sprite = button.gameObject.AddComponent<SpriteRenderer>();
            button.downevent.Add(new EventDelegate(block, "OnButtonPress", sprite));
            button.upevent.Add(new EventDelegate(block, "OnButtonRelease", sprite));
        }
    }
}
