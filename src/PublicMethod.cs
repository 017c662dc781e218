using UnityEngine;

/// <summary>
/// 共通メソッド
/// </summary>
public static class PublicMethod
{
    /// <summary>
    /// 文字列連結
    /// </summary>
    public static string StringBuild(params object[] args)
    {
        return string.Concat(args);
    }

    /// <summary>
    /// プレハブ生成
    /// </summary>
    public static GameObject PrefabMake(GameObject prefab)
    {
        return Object.Instantiate(prefab);
    }
}
