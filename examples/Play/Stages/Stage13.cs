// Stage13: リモコンで視点 04 の TV を点ける (CM が暗号) → 白い棚の引き出しのテンキー (キーの状態 4,6,5,2,3,1,0) →
// はさみの左右を合わせる → 紐を切ってドアの鍵 → ドア
using System.Linq;
using EscapeSystem;
using TenkeyBase;
using UnityEngine;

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
        var up = s.Up("テンキー", "0", "1", "2", "3", "4", "5", "6", "OK").transform;
        var pad = up.gameObject.AddComponent<Tenkey2DtoToggle>();
        Scenes.Set(pad, "systemtype", 1);
        Scenes.Set(pad, "changesprites", Enumerable.Range(0, 7).Select(i => new Sprite { name = i.ToString() }).ToList());
        var lamps = new[] { "エラーランプ", "成功ランプ" }.Select(name => Scenes.Obj(up, name)).ToList();
        lamps.ForEach(lamp => lamp.SetActive(false));
        Scenes.Set(pad, "tenkeyinfos", lamps);
        foreach (var key in up.GetComponentsInChildren<UpObjEvent>(true))
        {
            var sprite = key.gameObject.AddComponent<UI2DSprite>();
            key.downevent.Add(key.name == "OK" ? new EventDelegate(pad, "OnEnterKey") : new EventDelegate(pad, "OnTenKey", sprite, sprite));
        }
    }
}
