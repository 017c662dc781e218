// Stage19: カウンターの椅子 (02) の 3D メガネ → メガネを選んで TV (03) を見ると数字が見える →
// テンキー (01) のキー 0–4 を押して絵を 1,5,0,2,4 に → OK → 脱出ドア
using TenkeyBase;

public static class Stage19
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage19>();
        s.Room("01", "テンキー:OnTenkey");
        s.Up("カウンターの椅子", "3Dメガネ:OnGet3DGlasses");
        s.Up("TV", "メガネ無し:OnSet3DGlasses");
        s.Item("3Dメガネ(アイテム)");

        // テンキー: キー 0–4 (押すたびに絵が次の数字へ)、OK、ランプ
        var body = s.Up("テンキー").transform;
        var pad = body.gameObject.AddComponent<Tenkey2DtoToggle>();
        var digits = Stage18.Digits();
        Scenes.Set(pad, "systemtype", 1);   // Sprite
        Scenes.Set(pad, "changesprites", digits);
        Scenes.Set(pad, "tenkeyinfos", Stage18.Lamps(body));
        for (int i = 0; i < 5; i++)
        {
            var key = Stage18.Key(body, i.ToString(), -2.4f + 1.2f * i, -1f);
            var sprite = key.GetComponent<UI2DSprite>();
            sprite.sprite2D = digits[0];
            key.downevent.Add(new EventDelegate(pad, "OnTenKey", sprite, sprite));
        }
        Stage18.Key(body, "OK", 0f, -3f).downevent.Add(new EventDelegate(pad, "OnEnterKey"));
    }
}
