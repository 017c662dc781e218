// Stage13: リモコンで視点 04 の TV を点ける (CM が暗号) → 白い棚の引き出しのテンキー (キーの状態 4,6,5,2,3,1,0) →
// はさみの左右を合わせる → 紐を切ってドアの鍵 → ドア
using TenkeyBase;

public static class Stage13
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage13>();
        s.Room("01", "ドアの鍵:OnGetDoorKey");
        s.Room("04", "TV");
        s.Up("TV", "画面:OnTV", "-CM");
        s.Up("ソファ", "TVリモコン(アイテム):OnGetTVRimocon");
        s.Up("コンセント", "はさみ(左):OnGetScissorsLeft");
        s.Up("白い棚の引き出し(俯瞰)", "はさみ(右):OnGetScissorsRight");
        s.Item("はさみ左(アイテム)", "はさみ左:OnScissors");
        s.Item("はさみ右(アイテム)", "はさみ右:OnScissors");
        foreach (var item in new[] { "はさみ(アイテム)", "TVリモコン(アイテム)", "ドアの鍵" }) s.Item(item);

        // テンキー: キー "0"–"6" はタップで絵が 0–6 と替わる (Sprite)、"OK" で送る。ランプ (エラー、成功)
        var pad = s.Tenkey<Tenkey2DtoToggle>(7, "エラーランプ", "成功ランプ", "OK");
        Scenes.Set(pad, "systemtype", 1);
        Scenes.Set(pad, "changesprites", s.Digits(7));
    }
}
