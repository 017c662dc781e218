// Stage21: TV の監視カメラ (区画をタップで拡大、拡大をタップで戻る) で暗号を見る → 部屋 01 のテンキー (St21_Tenkey:
// キー n はフラグ 2^(n-1)、まとめて 210 = キー 8 7 5 2) → 解錠 → 脱出ドア
using System.Linq;

public static class Stage21
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage21>();
        s.Room("01", "テンキー:OnTenkey");
        var parts = new[] { "左上:OnSCameraLeftTop", "右上:OnSCameraRightTop", "左下:OnSCameraLeftBottom", "右下:OnSCameraRightBottom" };
        var tv = s.Up("TV", parts.Select(p => "-監視カメラ(" + p.Split(':')[0] + "):OnSCameraReturn").Prepend("監視カメラ(全体)").Concat(parts).ToArray()).transform;
        foreach (var p in parts) tv.Find(p.Split(':')[0]).parent = tv.Find("監視カメラ(全体)");   // 全体の画面の区画

        s.Display(s.Tenkey<St21_Tenkey>(10, "エラーランプ", "正解ランプ", "Enter", "Clear"));
    }
}
