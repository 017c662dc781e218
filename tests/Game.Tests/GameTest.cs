/*
 * Base for the game tests. The constructor puts the simulated host, service log, saved
 * preferences, session and camera fade back to a starting state before each test, and Dispose
 * resets the host afterwards. Its helpers play the stage as a player would: Start loads it, Tap
 * touches objects by name through Program.Tap, and state is read back through the BaseGameManager
 * singleton M. Parallel runs are switched off for the assembly because all of this state is
 * static.
 */
using System;
using System.IO;
using System.Linq;
using EscapeSystem;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 各テストの前後でホストと保存データを初期化する。ステージをプレイヤーと同じタップで遊ぶ道具
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        UnityHost.Reset();
        ServiceLog.Calls.Clear();
        // Every test shares this one temp file, which DeleteAll empties right after.
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.json");
        PlayerPrefs.DeleteAll();
        Session.AllDelete();
        CameraFade.IsFadeLock = false;
        CameraFade.Start(CameraFade.Mode.In, 0f).MoveNext();   // 時計が戻るので前のテストのフェードを終わらせる
    }

    public void Dispose()
    {
        UnityHost.Reset();
    }

    protected static BaseGameManager M { get { return Singleton<BaseGameManager>.Instance; } }

    /// <summary>シーンを登録してステージを読み込み、2 秒進める (after はシーンごとの組み立ての最後に)</summary>
    protected static void Start(string stage, Action<string> after = null)
    {
        // Register runs before Load so the after callback is in place while the scenes are built;
        // two seconds then let start-up finish.
        Scenes.Register(after);
        UnityHost.Load(stage);
        UnityHost.Run(2f);
    }

    protected static void Tap(params string[] names)
    {
        // The name is the assertion message, so a refused tap reports which name failed.
        foreach (var name in names) Assert.True(Program.Tap(name), name);
    }

    // 空白区切りで順にタップ。"Close" はアップを全部閉じる
    protected static void Taps(string steps)
    {
        foreach (var step in steps.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (step == "Close") CloseAll();
            else Tap(step);
        }
    }

    /// <summary>
    /// Each UpClose must be accepted, so a refused one fails the test instead of looping forever.
    /// </summary>
    protected static void CloseAll()
    {
        while (M.GetUpScreen.IsUp) Tap("UpClose");
    }

    /// <summary>表示中の名前のオブジェクトがあるか</summary>
    protected static bool Shown(string name) { return Object.FindObjectsOfType<Transform>().Any(t => t.name == name); }
    protected static bool Shown(string upobj, string tag) { return Up(upobj, tag).IsActive; }
    protected static UpObjEvent Up(string upobj, string tag) { return M.GetUpScreen.GetUpObjEvent(upobj, tag); }
    protected static BgObjEvent Bg(string view, string tag) { return M.GetBgObj.GetBgObjEvent(view, tag); }
    /// <summary>テンキーの入力を消す (PushedKeyClear)</summary>
    protected static void ClearTenkey() { M.GetUpScreen.GetUpObjComponent<TenkeyBase.Tenkey2DBase>("テンキー").PushedKeyClear(); }
    /// <summary>
    /// Reads activeSelf of the named child of テンキー, which is the lamp's own flag whatever its
    /// parents' state.
    /// </summary>
    protected static bool Lamp(string name) { return M.GetUpScreen.GetUpObj("テンキー").transform.Find(name).gameObject.activeSelf; }
    /// <summary>持っているアイテム (* は選択中)</summary>
    protected static string Items { get { return string.Join(" ", M.GetItem.Items.Select(i => i.UpObjTag + (Session.GetBoolean(i.UpObjTag) ? "*" : ""))); } }

    // アップを閉じ、way を順にタップして脱出ドア、2 秒: クリア画面が出たか
    protected static bool Door(params string[] way)
    {
        CloseAll();
        Tap(way);
        Tap("脱出ドア");
        UnityHost.Run(2f);
        return M.GetUIManager.GetStageClear.IsClear;
    }

    // 脱出: クリア画面が出て、次のステージが解放された
    protected static void Escape(int stage, params string[] way)
    {
        Assert.True(Door(way));
        // For example, Escape(1, …) expects "ステージ2_解放" to be 1.
        Assert.Equal(1, PlayerPrefs.GetInt("ステージ" + (stage + 1) + "_解放"));
    }
}
