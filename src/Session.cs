/*
 * Keeps play-time boolean flags in one static dictionary that every caller shares, until AllDelete
 * empties it.
 */
using System.Collections.Generic;

/// <summary>
/// プレイ中だけのフラグ (アイテムの選択状態もアップタグで持つ)
/// </summary>
public static class Session
{
    static Dictionary<string, bool> booleans = new Dictionary<string, bool>();

    public static bool GetBoolean(string key, bool defaultvalue = false)
    {
        bool value;
        // A key that was never set, or was cleared by AllDelete, gives defaultvalue, and reading
        // adds no entry.
        return booleans.TryGetValue(key, out value) ? value : defaultvalue;
    }

    public static void SetBoolean(string key, bool value)
    {
        booleans[key] = value;
    }

    /// <summary>
    /// 登録されたキー (状態表示用)
    /// </summary>
    public static IEnumerable<string> Keys
    {
        get { return booleans.Keys; }
    }

    /// <summary>
    /// 全消去
    /// </summary>
    public static void AllDelete()
    {
        booleans.Clear();
    }
}
