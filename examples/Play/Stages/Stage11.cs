// Stage11: 鍋 → シンクで水 → IH に置いてレバー (沸く) → 鍋を取る → カップ麺にお湯、フォークで食べる → 底の番号 0810 をテンキー → ドア
using TenkeyBase;
using UnityEngine;

public static class Stage11
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage11>();
        s.Room("01", "テンキー:OnTenkey");
        s.Up("カウンターのIH", "IH:OnUpIH", "鍋(アイテム):OnGetPot", "-鍋(水無し)", "-鍋(水有り)", "フォーク(アイテム):OnGetFork");
        var ih = s.Up("IHの拡大", "コンロ:OnIH", "-鍋(水無し)", "-鍋(水有り)", "レバー:OnIHLever").transform;
        s.Up("カウンターのシンク", "蛇口:OnSink");
        // The three カップ麺 tags share the text before '(' and stack in one cell, with the hidden
        // states in front.
        var sofa = s.Up("ソファ", "カップ麺(蓋有り):OnUpNoodle", "-カップ麺(蓋無し):OnUpNoodle", "-カップ麺(中身無し):OnUpNoodle").transform;
        var cup = s.Up("カップ麺1", "蓋:OnNoodle", "-中身(お湯無し):OnNoodle", "-中身(空):OnNoodle").transform;
        s.Up("カップ麺2", "番号0810");
        // Tags without a method fall through to CommonMethod.OnEvent.
        s.Item("鍋(アイテム)", "水無し", "-水有り");
        s.Item("フォーク(アイテム)");

        // 湯気 (最初は止まっている)
        foreach (var t in new[] { ih.Find("鍋(水有り)"), sofa.Find("カップ麺(蓋無し)"), cup.Find("中身(お湯無し)") })
            Scenes.Add<ParticleSystem>(t, "湯気").gameObject.SetActive(false);
        // The lever tween is set to move 1 unit down from where Place put it, over 0.5 s, and
        // stays disabled until something enables it.
        var lever = ih.Find("レバー").gameObject.AddComponent<TweenPosition>();
        lever.enabled = false;
        lever.duration = 0.5f;
        lever.from = lever.transform.localPosition;
        lever.to = lever.from + new Vector3(0f, -1f);

        // テンキー: 数字キー "0"–"9"、Enter、Clear、表示、ランプ (エラー、成功)
        s.Label(s.Tenkey<Tenkey2D>(10, "エラーランプ", "成功ランプ", "Enter", "Clear"));
    }
}
