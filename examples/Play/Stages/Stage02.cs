// Stage02: 絵画の裏のノブ (アイテム) → 白い棚の取っ手の穴に付ける → 引き出し (俯瞰) の鍵 → 鍵を選んで脱出ドア
public static class Stage02
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage02>();
        s.Room("03", "ノブ");
        s.Room("02", "白い棚(取っ手無し)");
        s.Up("白い棚").transform.Find("白い棚の引き出し(開ける)").gameObject.SetActive(false);   // 取っ手が無いので開かない
        // Calling Up again with the 白い棚 tag reuses the body the constructor built, so these two
        // children join its furniture children instead of making a second up screen.
        s.Up("白い棚", "白い棚(取っ手無し):UpWhiteShelfKnob", "-白い棚の上引き出し(開ける):OnOverDrawer");
        s.Up("白い棚(ノブのアップ)", "白い棚(取っ手無し):SetKnob", "-白い棚(取っ手有り):OnOverDrawer");
        s.Up("中央の絵画の裏", "ノブ:GetKnob");
        s.Up("白い棚の引き出し(俯瞰)", "ドアの鍵:OnGetDoorKey");
        s.Item("ノブ(アイテム)", "ノブ表:OnItemKnobFront", "-ノブ裏:OnItemKnobBack");
        s.Item("ドアの鍵");
    }
}
