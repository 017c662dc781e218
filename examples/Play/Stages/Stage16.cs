// Stage16: プレート → 壁の暗号に置く (1210) → テンキーに入れて解錠 → ドア
using TenkeyBase;

public static class Stage16
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage16>();
        s.Room("01", "テンキー:OnTenkey");
        // Both 暗号 tags stack in one cell, but the hidden one in front calls OnWallCode instead of
        // OnSetPlate.
        s.Room("02", "暗号(プレート無し):OnSetPlate", "-暗号(プレート有り):OnWallCode");
        s.Room("04", "プレート(アイテム):OnGetPlate");
        s.Up("ソファ", "プレート(アイテム):OnGetPlate");
        // The 暗号 up screen starts with only a hidden plate.
        s.Up("暗号", "-プレート(アイテム)");
        s.Item("プレート(アイテム)");
        s.Item("ドアの鍵");

        // テンキー: 数字キー "0"–"9"、Enter、Clear、表示、ランプ (エラー、成功)
        s.Label(s.Tenkey<Tenkey2D>(10, "エラーランプ", "成功ランプ", "Enter", "Clear"));
    }
}
