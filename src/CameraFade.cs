/*
 * Tracks a screen fade only through timestamps in static fields, so the caller's coroutine
 * advances it and the state survives scene loads. Start opens a timing window and yields until
 * IsActive turns false. Both Trans overloads fade out and then hold; one then loads a scene, the
 * other runs a callback, waits and fades in. While holding, IsActive stays true until Release
 * restarts the window with the held time. Clearing IsFadeLock triggers that release.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 画面のフェード (呼び出し側のコルーチンの中で進み、状態は時刻で持つのでシーンをまたいでも続く)
/// </summary>
public static class CameraFade
{
    /// <summary>
    /// In: 暗い画面から明るく / Out: 暗くする
    /// </summary>
    public enum Mode
    {
        In,
        Out
    }

    static float begintime;
    static float fadetime;
    static bool ishold;
    static float holdtime;
    static bool isfadelock;

    /// <summary>
    /// フェード中 (暗いまま待っている間も)
    /// </summary>
    public static bool IsActive
    {
        // For example, with begintime 10 and fadetime 0.5, this is true until Time.time reaches
        // 10.5. While ishold is set, it is true indefinitely.
        get { return ishold || Time.time < begintime + fadetime; }
    }

    /// <summary>
    /// true の間は暗いまま止める (読み込んだシーンが初期化を終えたら false にする)
    /// </summary>
    public static bool IsFadeLock
    {
        get { return isfadelock; }
        set
        {
            isfadelock = value;
            // Only clearing the lock releases a pending hold. Setting it true just records the
            // flag.
            if (!value) Release();
        }
    }

    /// <summary>
    /// 暗い間に読み込み中の文字を出すか
    /// </summary>
    public static bool IsLoadingTextShow { get; set; }

    /// <summary>
    /// フェード用カメラの表示 (このフェードはカメラを持たない)
    /// </summary>
    public static void SetCameraActive(bool isactive)
    {
    }

    /// <summary>
    /// フェード開始、終わるまで待つ
    /// </summary>
    public static IEnumerator Start(Mode _mode, float time)
    {
        Begin(time);

        while (IsActive)
        {
            yield return null;
        }
    }

    /// <summary>
    /// 暗くしてシーンを読み込み、ロックが外れたら明るくする
    /// </summary>
    public static IEnumerator Trans(float time, string scenename)
    {
        yield return Start(Mode.Out, time);

        Hold(time);
        SceneManager.LoadScene(scenename);
        // When the lock is set, the screen stays dark until the loaded scene sets IsFadeLock to
        // false.
        if (!isfadelock) Release();
    }

    /// <summary>
    /// 暗くして callback、delay 待って明るくする
    /// </summary>
    public static IEnumerator Trans(float time, float delay, Action callback)
    {
        yield return Start(Mode.Out, time);

        Hold(time);
        if (callback != null) callback();
        yield return new WaitForSeconds(delay);
        yield return Start(Mode.In, time);
    }

    static void Begin(float time)
    {
        ishold = false;
        begintime = Time.time;
        fadetime = time;
    }

    static void Hold(float time)
    {
        ishold = true;
        holdtime = time;
    }

    static void Release()
    {
        // This only acts while holding. Begin clears ishold, so a second Release does nothing.
        if (ishold) Begin(holdtime);
    }
}
