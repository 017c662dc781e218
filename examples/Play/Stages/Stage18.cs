// Stage18: 黒い棚 (04) のカップ → シンクで水を汲んでチューブ (04) に 3 回注ぐ → 浮いたボール → ボールをカップ (02) に入れると
// 白い棚の筋肉が時間をかけて玉を転がす (ヒント) → テンキー 4,3,1,4 → 脱出ドア
using TenkeyBase;

public static class Stage18
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage18>();
        s.Room("01", "テンキー:OnTenkey");
        s.Room("02", "カップ(ボール無し):OnSetBall", "-カップ(ボール有り)");
        var bgtube = s.Room("04", "チューブ:OnUpTube").transform;
        s.Up("黒い棚", "カップ(アイテム):OnGetCup");
        s.Up("カウンターのシンク", "蛇口:OnFaucet");
        s.Up("白い棚の引き出し(俯瞰)", "カップ(ボール無し)", "-カップ(ボール有り)");
        s.Item("カップ(アイテム)", "空", "-水入り");
        s.Item("ボール(アイテム)");
        // tube is the 水位 child inside the チューブ up screen.
        var tube = s.Up("チューブ", "注ぐ:OnWaterInjection", "水位").transform.Find("水位");
        for (int i = 0; i < 4; i++)
        {
            Scenes.Obj(bgtube, "チューブの水" + i).SetActive(false);
            Scenes.Obj(tube, "水位" + i).SetActive(false);
        }
        // GetChild(2) is 水位2, the third level added above. The ball can therefore only be tapped
        // while that level is shown, and its only down event is OnGetBall.
        s.Key(tube.GetChild(2), "ボール", 0f, 0f).downevent.Add(new EventDelegate(s.Stage, "OnGetBall"));
        var kinniku = s.Up("白い棚", "筋肉").transform.Find("筋肉");
        // Eight hidden frames, 筋肉0 to 筋肉7, go under the 筋肉 placed in the 白い棚 up screen.
        for (int i = 0; i < 8; i++) Scenes.Obj(kinniku, "筋肉" + i).SetActive(false);

        // Tenkey2DtoSprite gets Display with sprite digits instead of Label.
        s.Display(s.Tenkey<Tenkey2DtoSprite>(10, "エラー", "成功", "Clear", "Enter"));
    }
}
