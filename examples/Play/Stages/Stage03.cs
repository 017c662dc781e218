// Stage03: 部屋 01 のテンキー (Tenkey2D) に 1234 → 解錠 → 脱出ドア
using TenkeyBase;

public static class Stage03
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage03>();
        s.Room("01", "テンキー:OnTenkey");
        s.Label(s.Tenkey<Tenkey2D>(10, "エラーランプ", "正解ランプ", "Clear", "Enter"));
    }
}
