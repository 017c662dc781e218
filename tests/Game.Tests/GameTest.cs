using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 各テストの前後でホストと保存データを初期化する
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        UnityHost.Reset();
        ServiceLog.Calls.Clear();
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
}
