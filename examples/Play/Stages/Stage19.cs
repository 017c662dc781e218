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

        // テンキー: キー 0–4 (最初は 0、押すたびに絵が次の数字へ)、OK、ランプ
        var pad = s.Tenkey<Tenkey2DtoToggle>(5, "エラー", "成功", "OK");
        var digits = s.Digits(10);
        Scenes.Set(pad, "systemtype", 1);   // Sprite
        Scenes.Set(pad, "changesprites", digits);
        for (int i = 0; i < 5; i++) pad.transform.Find(i.ToString()).GetComponent<UI2DSprite>().sprite2D = digits[0];
    }
}
