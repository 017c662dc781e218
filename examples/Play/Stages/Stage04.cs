// Stage04: 白い棚の筋肉の像 → 蓋を開けてシンクで水を入れる → 蓋を閉めて冷蔵庫に置き、下扉を開け閉め → 凍った像の蓋の中の氷像
// → 氷像を黒い棚の左、像を右に置く → ドアが半開き → 脱出ドア
public static class Stage04
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage04>();
        s.Room("02", "黒い棚", "-筋肉", "-筋肉の氷像置いた");   // 黒い棚はこのステージでは 02 (半開きの後に 02 へ戻る)
        s.View("04").Find("黒い棚").gameObject.SetActive(false);
        // 筋肉取得後 starts with 筋肉取得, so in each of these two up screens it stacks just in front of
        // 筋肉取得 instead of taking a new cell.
        foreach (var up in new[] { "白い棚", "白い棚の引き出し(俯瞰)" }) s.Up(up, "筋肉取得:OnGetKinniku", "-筋肉取得後");
        s.Item("筋肉の像(アイテム)", "表:OnKinnikuFront", "-裏(蓋有り):OnKinnikuLidOpen", "-裏(蓋無し):OnKinnikuLidClose", "-裏(水入り):OnKinnikuLidClose", "-裏(氷入り):OnGetIcekinniku");
        s.Item("筋肉の氷像(アイテム)");
        s.Up("カウンターのシンク", "蛇口:OnFaucet");
        // 筋肉を置く(NONE) stacks on 筋肉を置く, and 筋肉(NONE) stacks on 筋肉, because cells match on the text
        // before '('.
        s.Up("冷蔵庫", "筋肉を置く:OnSetFreezerKinniku", "-筋肉:OnGetFreezerKinniku", "筋肉を置く(NONE):OnSetFreezerKinniku", "-筋肉(NONE):OnGetFreezerKinniku");
        s.Up("黒い棚", "黒い棚の左:OnBlackShelfLeft", "黒い棚の中央:OnBlackShelfCenter", "黒い棚の右:OnBlackShelfRight", "-筋肉の氷像", "-筋肉の像");
        s.Up("黒い棚の左", "筋肉の氷像置く:OnSetIceKinniku", "-筋肉の氷像");
        s.Up("黒い棚の中央");
        s.Up("黒い棚の右", "筋肉の像置く:OnSetKinniku", "-筋肉の像:OnSetKinniku");
    }
}
