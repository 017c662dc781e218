/*
 * Drives the Home, stage-select and Result scenes through the test host, checking what each screen
 * shows and which scene each button leads to. The constructor registers a callback that appends
 * every scene load to the loads list, so tests can assert the exact order of loads, including the
 * one made by Open. Open loads a scene and then runs one second of simulated time before any tap.
 * Levels returns the stage buttons sorted by number, so index i stands for stage i+1. PlayerPrefs
 * values and ServiceLog entries are the inputs and outputs the assertions read.
 */
using System.Collections.Generic;
using System.Linq;
using UI.StageSelect;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// Home, ステージ選択, Result の画面 (ジョブ 1–3)
public class ScreenTests : GameTest
{
    /// <summary>
    /// Scene names in load order, filled by the callback registered in the constructor. xUnit
    /// builds a new instance for each test, so each test starts with an empty list.
    /// </summary>
    readonly List<string> loads = new List<string>();

    public ScreenTests() { Scenes.Register(loads.Add); }

    static void Open(string scene)
    {
        UnityHost.Load(scene);
        // The one second lets time-based setup in the scene finish before a test taps anything.
        UnityHost.Run(1f);
    }

    /// <summary>
    /// Transform.Find returns null for a missing child, so a wrong name ends in a
    /// NullReferenceException rather than a false assertion.
    /// </summary>
    static GameObject Child(Component c, string name) { return c.transform.Find(name).gameObject; }

    static List<UISceneLevel> Levels()
    {
        // Sorting by Number makes list index i match stage i+1, which the name, label and
        // grid-position checks below rely on.
        return Object.FindObjectsOfType<UISceneLevel>().OrderBy(l => l.Number).ToList();
    }

    [Fact]
    public void HomeShowsTitleAfterFadeAndStartLoadsStage01()
    {
        UnityHost.Load("Home");
        var title = Child(Object.FindObjectOfType<Home>(), "Title");
        // One frame after loading, the title is still hidden; it only appears once half a second
        // has passed.
        UnityHost.Step();
        Assert.False(title.activeSelf);
        UnityHost.Run(0.5f);
        Assert.True(title.activeSelf);
        Assert.Contains("ActTransmission.LogToServer device_type=APILevel0", ServiceLog.Calls);

        // Three seconds covers the transition; after it, Stage01 must be the active scene.
        Tap("Start");
        UnityHost.Run(3f);
        Assert.Equal("Stage01", SceneManager.GetActiveScene().name);
        Assert.True(M.IsInit);
    }

    [Fact]
    public void HomePromotionCloseShowsBannerAndTitle()
    {
        UnityHost.Load("Home");
        var home = Object.FindObjectOfType<Home>();
        Assert.False(Child(home, "Title").activeSelf);
        // The close handler is called directly, with no time passing, and must log exactly these
        // two calls in this order.
        home.OnActPackageClose();
        Assert.True(Child(home, "Title").activeSelf);
        Assert.Equal(new[] { "ActPackage.Close", "AdEscapeBaner.Show" }, ServiceLog.Calls);
    }

    [Fact]
    public void SelectShowsSavedStagesAndHomeLeaves()
    {
        // Saved state: stage 1 cleared, stages 2 and 24 unlocked. Stage 1's unlock flag is never
        // set here, so the check below expects the scene to write it.
        PlayerPrefs.SetInt("ステージ1_クリア", 1);
        PlayerPrefs.SetInt("ステージ2_解放", 1);
        PlayerPrefs.SetInt("ステージ24_解放", 1);
        Open("Select");
        var levels = Levels();
        Assert.Equal(1, PlayerPrefs.GetInt("ステージ1_解放"));
        Assert.Equal(24, levels.Count);   // 一番大きいステージの番号まで (06–09 はこのビルドに無い)
        for (int i = 0; i < levels.Count; ++i)
        {
            var level = levels[i];
            Assert.Equal("Stage" + (i + 1).ToString("d2"), level.name);
            Assert.Equal((i + 1).ToString(), level.GetComponentInChildren<UILabel>().text);
            // Only indices 0, 1 and 23 (stages 1, 2 and 24) are buttons; every other stage is
            // locked and shows the grey filter instead.
            Assert.Equal(i < 2 || i == 23, level.IsButton);
            Assert.Equal(i >= 2 && i != 23, Child(level, "GrayFilter").activeSelf);
            Assert.Equal(i == 0, Child(level, "Cleared").activeSelf);
            // Four columns, 150 units apart, rows going down. For example, index 5 gives column 5
            // % 4 = 1 and row 5 / 4 = 1, so the position is (150, -150).
            Assert.Equal(new Vector3(i % 4 * 150f, -(i / 4) * 150f), level.transform.localPosition);
        }

        Tap("Home");
        // Every stage collider must already be off right after the Home tap, so no stage can be
        // tapped during the transition.
        Assert.All(levels, l => Assert.False(l.IsColl2D));
        UnityHost.Run(2f);
        // Open loaded Select, and the Home tap then loaded Home.
        Assert.Equal(new[] { "Select", "Home" }, loads);

        Open("Select");
        Tap("Stage24");
        UnityHost.Run(2f);
        Assert.Equal("Stage24", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ResultReviewSavesAndOpensUrlThenSelect()
    {
        PlayerPrefs.SetString("reviewurl", "https://example.com/review");
        Open("Result");
        Tap("Review");
        Assert.Equal((int)ReviewType.Review, PlayerPrefs.GetInt("レビュー"));
        Assert.Contains("OpenURL https://example.com/review", ServiceLog.Calls);
        // Once Review has been chosen, the test expects the NotReview button to refuse a tap.
        Assert.False(Program.Tap("NotReview"));

        Tap("Select");
        UnityHost.Run(2f);
        Assert.Equal(new[] { "Result", "Select" }, loads);
    }

    [Fact]
    public void ResultNotReviewSavesAndGoesHome()
    {
        Open("Result");
        Tap("NotReview");
        UnityHost.Run(2f);
        Assert.Equal((int)ReviewType.NotReview, PlayerPrefs.GetInt("レビュー"));
        Assert.Equal(new[] { "Result", "Home" }, loads);
    }

    // 二つのボタンを続けて (2 フレーム違いで) タップ
    static void TapTwice(string first, string second)
    {
        // Each named 2D collider is tapped at its centre, projected to screen space through the UI
        // camera. The two taps go in one after the other, and then three seconds run so that any
        // transition finishes.
        foreach (var name in new[] { first, second })
            UnityHost.Tap(UICamera.mainCamera.WorldToScreenPoint(Object.FindObjectsOfType<Collider2D>().First(c => c.name == name).bounds.center));
        UnityHost.Run(3f);
    }

    // 遷移中の二度目のタップは何もしない、鍵のかかったステージは押せない
    [Fact]
    public void SecondTapDuringTransitionAndLockedStageDoNothing()
    {
        Open("Home");
        TapTwice("StageSelect", "Start");
        // The second tap, on Start, lands during the move to Select and must be ignored, so the
        // banner is hidden only once.
        Assert.Single(ServiceLog.Calls, "AdEscapeBaner.Hide");
        TapTwice("Stage01", "Home");
        // Opening Stage01 also loads the scene named UI, and the Home tap that came during that
        // transition was ignored.
        Assert.Equal(new[] { "Home", "Select", "Stage01", "UI" }, loads);

        Open("Result");
        TapTwice("Home", "Select");
        // Skip(4) drops the four loads from the first half; only the first tap, Home, takes
        // effect.
        Assert.Equal(new[] { "Result", "Home" }, loads.Skip(4));

        // Writing 0 to stage 1's unlock flag locks it, so it is not a button and tapping it leaves
        // Select as the active scene.
        PlayerPrefs.SetInt("ステージ1_解放", 0);
        Open("Select");
        var stage01 = Levels()[0];
        Assert.False(stage01.IsButton);
        Assert.True(Child(stage01, "GrayFilter").activeSelf);
        Program.Tap("Stage01");
        UnityHost.Run(2f);
        Assert.Equal("Select", SceneManager.GetActiveScene().name);
    }
}
