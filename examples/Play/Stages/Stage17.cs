// Stage17: 掃除機短 (01) → ベッドの下の工具箱の鍵を吸う → 蓋を開けて中から鍵 → 箱 (02) を開けてノズル →
// 掃除機短とノズルを合体 → 掃除機長でベッドの奥のドアの鍵を吸う → 中からドアの鍵 → 鍵を選んで脱出ドア
public static class Stage17
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage17>();
        s.Room("01", "掃除機短(アイテム):OnGetDaison");
        // The three 箱 states stack in one cell, with the hidden ones in front.
        s.Room("02", "箱(閉):OnUpBox", "-箱(アイテム有り):OnUpBox", "-箱(アイテム無し):OnUpBox");
        s.Up("箱", "閉まってる:OnBoxKeyHole", "-アイテム有り:OnGetNozzle", "-アイテム無し");
        s.Up("ベッドの下", "工具箱の鍵(アイテム):OnGetDaisonGetToolboxKey", "-ドアの鍵:OnGetDaisonGetDoorKey");
        // 本体2 does not start with 本体1, so it takes its own cell beside it instead of stacking.
        s.Item("掃除機短(アイテム)", "本体1:OnDaisonShort", "-本体2:OnDaisonShort", "蓋:OnUpDaisonLid");
        s.Item("ノズル(アイテム)", "本体:OnNozzle", "-先端:OnNozzle");
        s.Item("掃除機長(アイテム)", "蓋:OnUpDaisonLid");
        s.Item("掃除機の蓋(アイテム)", "閉:OnDaisonLib", "-開:OnUpDaisonIn");
        // 空 has no method, so it goes to CommonMethod.OnEvent.
        s.Item("掃除機の中(アイテム)", "空", "-中1:OnGetToolBoxKey", "-中2:OnGetDoorKey");
        s.Item("工具箱の鍵(アイテム)");
        s.Item("ドアの鍵");
    }
}
