using UnityEngine;

/// <summary>
/// シーン内に一つだけ置くコンポーネントの基底
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// 読み込み済みシーンにある実体 (無ければ null)
    /// </summary>
    public static T Instance
    {
        get { return FindObjectOfType<T>(); }
    }
}
