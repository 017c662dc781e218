// 起動: シーンを登録して "Home" を読み込み、標準入力のコマンドを最後まで実行する。
//   tap <名前>   その名前の表示中のオブジェクト (UI、開いているアップ画面、部屋の順) のコライダーの中心をタップ
//                (見ているカメラで画面の点にして)、0.25 秒進む
//   drag <名前> <dx> <dy> <秒>   その名前のものの上で指を下ろし、dx, dy px 動かして秒だけ押したまま、離す
//   wait <秒>    時間を進める
//   state        シーン、視点、アップ画面 (3D なら向き)、アイテム (* は選択中)、Session のフラグ、保存された進み具合、クリア画面
//   pause / resume   アプリの一時停止と再開
//   # から始まる行と空行は飛ばす
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using EscapeSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Run(Console.In, Console.Out);
    }

    /// <summary>
    /// Scenes are registered before "Home" is loaded, then lines are read until the reader returns
    /// null at end of input; nothing is caught here, so a command that throws, such as a
    /// float.Parse failure, ends the run.
    /// </summary>
    public static void Run(TextReader input, TextWriter output)
    {
        Scenes.Register();
        UnityHost.Load("Home");
        string line;
        while ((line = input.ReadLine()) != null)
        {
            // Trimming first means an indented "# note" is skipped too, and Execute always gets a
            // line with no outer spaces.
            line = line.Trim();
            if (line.Length > 0 && !line.StartsWith("#")) Execute(line, output);
        }
    }

    public static void Execute(string line, TextWriter output)
    {
        // Each command is echoed with "> " before anything it prints, so the transcript pairs
        // every command with its own results.
        output.WriteLine("> " + line);
        // The command is the text up to the first space and the argument is the trimmed rest:
        // "drag 鍵 10 0 1" gives "drag" and "鍵 10 0 1". With no space, the argument is empty.
        int space = line.IndexOf(' ');
        string arg = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
        switch (space < 0 ? line : line.Substring(0, space))
        {
            case "tap": if (!Tap(arg)) output.WriteLine("  no such object on screen: " + arg); break;
            // Drag expects name, dx, dy and seconds separated by single spaces, because Split(' ')
            // turns a double space into an empty part.
            case "drag": if (!Drag(arg.Split(' '))) output.WriteLine("  no such object on screen: " + arg); break;
            // Invariant culture makes "0.5" parse the same way on every locale.
            case "wait": UnityHost.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "state": State(output); break;
            case "pause": UnityHost.Pause(true); break;
            case "resume": UnityHost.Pause(false); break;
            default: output.WriteLine("  unknown command"); break;
        }
    }

    /// <summary>
    /// 名前のオブジェクト (表示中、コライダー付き。プレイヤーに見える順: UI、アップ画面、部屋) を、見ているカメラ
    /// (UI レイヤーは UI カメラ、UpObj はアップカメラ、ほかは背景カメラ) の画面の点でタップし、0.25 秒進める。無ければ false
    /// </summary>
    public static bool Tap(string name)
    {
        var point = ScreenPoint(name);
        if (point == null) return false;
        UnityHost.Tap(point.Value);
        // Advancing 0.25 s lets whatever the tap starts run before the next command is read.
        UnityHost.Run(0.25f);
        return true;
    }

    /// <summary>drag 名前 dx dy 秒: 名前のものの上で指を下ろし、dx, dy px 動かし、秒だけ押したまま離す。無ければ false</summary>
    static bool Drag(string[] args)
    {
        var from = ScreenPoint(args[0]);
        if (from == null) return false;
        var to = from.Value + new Vector2(Number(args[1]), Number(args[2]));
        float seconds = Number(args[3]);
        // The finger goes down at the start point and jumps to the end point in a single Moved
        // frame. It then stays Stationary one frame at a time until the summed Time.deltaTime
        // reaches the given seconds. With 0 seconds the loop is skipped and Ended follows the
        // Moved frame.
        UnityHost.Touch(from.Value, TouchPhase.Began);
        UnityHost.Step();
        UnityHost.Touch(to, TouchPhase.Moved);
        UnityHost.Step();
        for (float held = 0f; held < seconds; held += Time.deltaTime)
        {
            UnityHost.Touch(to, TouchPhase.Stationary);
            UnityHost.Step();
        }
        UnityHost.Touch(to, TouchPhase.Ended);
        UnityHost.Step();
        return true;
    }

    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    static Vector2? ScreenPoint(string name)
    {
        // Only active objects are found. UI-layer matches sort before UpObj matches, and those
        // before everything else. OrderBy keeps the search order among equal keys, so the first of
        // those wins.
        var go = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
            .Where(g => g.name == name && (g.GetComponent<Collider2D>() != null || g.GetComponent<Collider>() != null))
            .OrderBy(g => g.layer == LayerMask.NameToLayer("UI") ? 0 : g.layer == LayerMask.NameToLayer("UpObj") ? 1 : 2).FirstOrDefault();
        if (go == null) return null;
        var layer = LayerMask.LayerToName(go.layer);
        Component cam = layer == "UI" ? UICamera.mainCamera : layer == "UpObj" ? Object.FindObjectOfType<UpCamera>() : (Component)Object.FindObjectOfType<BgCamera>();
        var box = go.GetComponent<Collider2D>();
        var centre = box != null ? box.bounds.center : go.GetComponent<Collider>().bounds.center;
        // When no camera of the chosen kind exists, Camera.main is used. The Vector3 from
        // WorldToScreenPoint loses its depth when it becomes a Vector2.
        return (cam != null ? cam.GetComponent<Camera>() : Camera.main).WorldToScreenPoint(centre);
    }

    static void State(TextWriter output)
    {
        output.WriteLine("  scene: " + SceneManager.GetActiveScene().name);
        var manager = Singleton<BaseGameManager>.Instance;
        if (manager != null && manager.IsInit)
        {
            var up = manager.GetUpScreen;
            output.WriteLine("  view: " + manager.GetBgObj.GetBgName);
            output.WriteLine("  up: " + (up.IsUp ? up.GetUpScreenName : "-"));
            var upobj = up.IsUp ? up.GetUpObj(up.GetUpScreenName) : null;
            if (upobj != null && upobj.dimensiontype == UpObj.DimensionType.Three)
            {
                var e = upobj.LocalRotation.eulerAngles;
                output.WriteLine("  rotation: " + string.Join(" ", new[] { e.x, e.y, e.z }.Select(a => a.ToString("F1", CultureInfo.InvariantCulture))));
            }
            output.WriteLine("  items: " + string.Join(" ", manager.GetItem.Items.Select(i => i.UpObjTag + (Session.GetBoolean(i.UpObjTag) ? "*" : ""))));
            output.WriteLine("  clear: " + (manager.GetUIManager.GetStageClear.IsClear ? "shown" : "-"));
        }
        output.WriteLine("  flags: " + string.Join(" ", Session.Keys.Where(key => Session.GetBoolean(key))));
        // Keys for stages 1 to 99 are checked in unlock-then-clear order, for example ステージ3_解放
        // then ステージ3_クリア. A missing key reads as 0 and is left out.
        var saved = Enumerable.Range(1, 99).SelectMany(n => new[] { "ステージ" + n + "_解放", "ステージ" + n + "_クリア" });
        output.WriteLine("  saved: " + string.Join(" ", saved.Where(key => PlayerPrefs.GetInt(key, 0) == 1)));
    }
}
