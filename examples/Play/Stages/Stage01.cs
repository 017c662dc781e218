// Stage01: カウンターのアップ → グラス → 鍵 (アイテム) → 鍵を選んで脱出ドア
public static class Stage01
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage01>();
        s.Up("カウンター", "グラス(鍵入り):OnGlass", "グラス(鍵無し)");
        s.Up("グラス", "鍵:OnGetDoorKey", "-鍵無し");
        s.Item("ドアの鍵");
    }
}
