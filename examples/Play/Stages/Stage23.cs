// Stage23: 部屋 04 のグラスからダーツ 4 本 → ダーツボードにハート 6、クローバー 4、ダイア 1、スペード 7 (刺さったものは
// 何も選ばずにタップで抜ける) → ボードが開いて鍵 → 脱出ドア
using System.Linq;
using UnityEngine;

public static class Stage23
{
    public static void Build()
    {
        var s = new StageBuilder<GameStage23>();
        // The glass pair, with and without darts, is shared by room 04, the counter and the IH
        // close-up.
        var glass = new[] { "グラス(ダーツ有り):OnUpGlass", "-グラス(ダーツ無し)" };
        s.Room("04", glass.Concat(new[] { "ダーツボード:OnUpDartsBord", "-ダーツボード(開):OnUpDartsBord" }).ToArray());
        s.Room("03", "トランプ:OnUpTrump");
        s.Up("トランプ");
        s.Up("カウンター", glass);
        s.Up("カウンターのIH", glass);
        s.Up("グラス", "ダーツ有り:OnGetDarts", "-ダーツ無し");
        s.Up("ダーツ4本");
        var marks = new[] { "ハート", "クローバー", "ダイア", "スペード" };
        var spots = new[] { 1, 9, 7, 3, 5, 6, 8, 4 };
        // Each spot number n becomes an entry "n:OnDartsBord_n", for example 9 gives
        // "9:OnDartsBord_9". The key states and the four mark names follow.
        var board = s.Up("ダーツボード", spots.Select(n => n + ":OnDartsBord_" + n).Concat(new[] { "-鍵有り:OnGetDoorKey", "-鍵無し" }).Concat(marks).ToArray()).transform;
        // 印ごとにボードの場所の順で刺さったダーツ (最初は無い)
        foreach (var mark in marks)
            foreach (var n in spots) Scenes.Obj(board.Find(mark), mark + n).SetActive(false);
        foreach (var mark in marks) s.Item(mark + "のダーツ(アイテム)");
        s.Item("ドアの鍵");
    }
}
