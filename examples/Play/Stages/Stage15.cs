// Stage15: レンチ取手で箱を開ける → レンチ上部 → 取手を取り戻して組み立て → 三角コーンのボルトを外す → 鍵 → ドア
public static class Stage15
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage15>();
        // Each 三角コーン state pair, and below each 箱 pair, stacks in one cell with the hidden state
        // in front.
        s.Room("03", "三角コーン(ボルト有り):OnCorn", "-三角コーン(ボルト無し):OnCorn");
        s.Room("04", "箱(閉):OnTable", "-箱(開):OnTable", "レンチ取手(アイテム):OnGetWrenchGrip");
        // Every tag here starts with 箱, the first tag's text before '(', so all six stack in one
        // cell with the hidden open states in front.
        s.Up("ソファ", "箱(閉):OnTable", "箱(閉)1:OnTable", "-箱開いた(レンチ上有り)", "-箱開いた(レンチ上無し)", "-箱開いた(レンチ上有り)1", "-箱開いた(レンチ上無し)1");
        s.Up("カウンター", "レンチ取手(アイテム):OnGetWrenchGrip");
        s.Up("カウンターの棚", "レンチ取手(アイテム):OnGetWrenchGrip");
        s.Up("箱", "閉じてる:OnBox", "-レンチ上有り:OnGetWrenchTop", "-レンチ上無し:OnGetWrench");
        s.Up("三角コーン", "ボルト有り:OnCornBoltOn", "-ボルト無し:OnCornBoltOff", "-鍵有り:OnGetDoorKey", "-鍵無し");
        s.Item("レンチ取手(アイテム)", "本体:OnWrenchGrip", "-上部:OnWrenchGrip");
        s.Item("レンチ上部(アイテム)", "本体:OnWrenchTop", "-下部:OnWrenchTop");
        s.Item("レンチ(アイテム)");
        s.Item("ドアの鍵");
    }
}
