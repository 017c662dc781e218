/*
 * Runs the sample script stage01.txt through Program.Run and checks that it escapes Stage01, then
 * checks the state Stage01 starts in.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// 起動 (examples/Play) の見本とステージの始まり
public class PlayTests : GameTest
{
    [Fact]
    public void SampleScriptEscapesStage01()
    {
        // Program.Run writes to this buffer, which must contain "clear: shown" and never "no such
        // object".
        var output = new StringWriter();
        using (var input = File.OpenText(Path.Combine(AppContext.BaseDirectory, "stage01.txt")))
            Program.Run(input, output);

        Assert.Equal("Stage01", SceneManager.GetActiveScene().name);
        Assert.True(M.GetUIManager.GetStageClear.IsClear);
        Assert.Equal(1, PlayerPrefs.GetInt("ステージ2_解放"));
        Assert.Equal(1, PlayerPrefs.GetInt("ステージ1_クリア"));
        Assert.Contains("clear: shown", output.ToString());
        Assert.DoesNotContain("no such object", output.ToString());
    }

    [Fact]
    public void Stage01Starts()
    {
        // Simulates arriving in the middle of a fade; after Start the fade must be unlocked and
        // finished.
        CameraFade.IsFadeLock = true;   // 前のシーンからのフェードの途中
        Start("Stage01");

        var toolbar = M.GetUIManager.ToolBar;
        Assert.True(M.IsInit);
        Assert.True(SceneMerge.GetScene("UI").isLoaded);
        Assert.Equal("01", M.GetBgObj.GetBgName);
        Assert.False(CameraFade.IsFadeLock);
        Assert.False(CameraFade.IsActive);
        Assert.True(toolbar.Bottombar.IsActive);
        Assert.Equal("01", toolbar.Topbar.StageNumberLabel);
    }
}
