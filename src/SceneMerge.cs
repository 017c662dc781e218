/*
 * Scene helpers. One adds the "UI" scene additively and waits for it to load. Others turn
 * "StageNN" names into numbers, and read the build list by file name to find the largest stage
 * number and the scene after the active one.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// シーンの合成とビルド一覧
/// </summary>
public static class SceneMerge
{
    /// <summary>
    /// ステージに "UI" シーンを追加して、読み込まれるまで待つ
    /// </summary>
    public static IEnumerator LoadScenes()
    {
        SceneManager.LoadScene("UI", LoadSceneMode.Additive);

        // This polls once per frame until the scene reports it is loaded.
        while (!GetScene("UI").isLoaded)
        {
            yield return null;
        }
    }

    public static Scene GetScene(string scenename)
    {
        return SceneManager.GetSceneByName(scenename);
    }

    public static string GetActiveSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }

    public static int GetActiveSceneID()
    {
        return StageID(GetActiveSceneName());
    }

    /// <summary>
    /// ビルドのステージシーンの一番大きい番号 (選択画面は Stage01…StageNN のボタンを並べる)
    /// </summary>
    public static int StageSceneCount()
    {
        // Non-stage names count as 0, and an empty build list also gives 0.
        return BuildSceneNames().Select(StageID).DefaultIfEmpty().Max();
    }

    /// <summary>
    /// "StageNN" の番号 (ステージ以外は 0)
    /// </summary>
    static int StageID(string scenename)
    {
        int id;
        // Every "Stage" substring is removed first. For example, "Stage07" gives 7, while "Home"
        // fails to parse and gives 0.
        int.TryParse(scenename.Replace("Stage", string.Empty), out id);
        return id;
    }

    /// <summary>
    /// ビルド順で今のシーンの次のシーン ("UI" は飛ばす、最後なら "Home")
    /// </summary>
    public static string NextStageSceneName()
    {
        var names = BuildSceneNames();
        int index = names.IndexOf(GetActiveSceneName());
        // For example, with the build list Home, Stage01, UI, Stage02 and Stage01 active, this
        // returns Stage02. If the active scene is not in the list, IndexOf gives -1 and the search
        // starts from the first scene.
        return names.Skip(index + 1).FirstOrDefault(name => name != "UI") ?? "Home";
    }

    static List<string> BuildSceneNames()
    {
        return Enumerable.Range(0, SceneManager.sceneCountInBuildSettings)
            .Select(i => Path.GetFileNameWithoutExtension(SceneUtility.GetScenePathByBuildIndex(i))).ToList();
    }
}
