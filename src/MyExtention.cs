/*
 * Extension helpers. They compare lists by order, OR integer flags together, toggle a component's
 * GameObject, switch an NGUI button between enabled and shown, collect child components without
 * the parent's own, and fetch a 2D collider.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 拡張メソッド
/// </summary>
public static class MyExtention
{
    /// <summary>
    /// 中身と順番が同じか
    /// </summary>
    public static bool ListEqual<T>(this List<T> list, List<T> other)
    {
        // SequenceEqual throws if either list is null.
        return list.SequenceEqual(other);
    }

    /// <summary>
    /// キーのフラグを OR でまとめる
    /// </summary>
    public static int ToBit(this List<int> list)
    {
        // For example, flags 2, 16, 64 and 128 give 210. An empty list gives 0.
        return list.Aggregate(0, (bit, flag) => bit | flag);
    }

    /// <summary>
    /// コンポーネントのオブジェクトの表示切り替え
    /// </summary>
    public static void SetActive(this Component component, bool value)
    {
        component.gameObject.SetActive(value);
    }

    /// <summary>
    /// iscolor なら表示したままボタンの有効・無効 (色) を切り替え、それ以外は表示切り替え
    /// </summary>
    public static void SetActive(this UIBasicSprite sprite, bool iscolor, bool value)
    {
        if (iscolor) sprite.GetComponent<UIButton>().isEnabled = value;
        else sprite.cachedGameObject.SetActive(value);
    }

    /// <summary>
    /// 自分より下の階層にある T を全部
    /// </summary>
    public static List<T> GetAllChildren<T>(this Transform parent, bool includeInactive) where T : Component
    {
        // Only the parent's own component is excluded; components at every depth below it are
        // kept.
        return parent.GetComponentsInChildren<T>(includeInactive).Where(child => child.transform != parent).ToList();
    }

    public static Collider2D GetCollider2D(this Component component)
    {
        return component.GetComponent<Collider2D>();
    }
}
