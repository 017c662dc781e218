// Stage24: スイッチで廊下のライトを消して電球を取る (点いている間は取れない) → ライトに付けると数字 0179 が見える
// → 部屋 01 のテンキー (Tenkey2D) → 解錠 → 脱出ドア
using System.Linq;
using TenkeyBase;

public static class Stage24
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage24>();
        s.Room("01", "テンキー:OnTenkey");
        s.Room("02", "ライト:OnUpLightStand");
        s.Room("03", "廊下のライト:OnUpRoukaLight", "-電気OFF", "スイッチ:OnUpSwitch");
        s.Up("廊下のライト", "電球(アイテム):OnGetLightBuld", "-電球無し", "-電気OFF");
        s.Up("スイッチ", "レバー:OnSwitch", "ON");
        s.Up("ライト", "傘:OnLightStand");
        s.Up("ライト中身", "電球OFF:OnSetLightBuld", "-電球ON");
        // This expands to eight entries: 電気OFF, -電気ON, then the same pair with suffixes 1, 2 and
        // 3.
        s.Up("冷蔵庫", new[] { "", "1", "2", "3" }.SelectMany(n => new[] { "電気OFF" + n, "-電気ON" + n }).ToArray());
        // The number pair, without and with light, is shared by room 04, the counter and the
        // counter shelf.
        var numbers = new[] { "数字(ライト無し)", "-数字(ライト有り)" };
        s.Room("04", numbers);
        s.Up("カウンター", numbers);
        s.Up("カウンターの棚", numbers);
        s.Item("電球(アイテム)");

        // A ten-key Tenkey2D with error and success lamps and Enter and Clear keys, handed to
        // s.Label.
        s.Label(s.Tenkey<Tenkey2D>(10, "エラーランプ", "正解ランプ", "Enter", "Clear"));
    }
}
