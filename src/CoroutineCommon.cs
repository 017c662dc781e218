/*
 * Runs an action after a delay on one shared runner component, created on a new GameObject
 * whenever the static reference is null, which includes after it has been destroyed.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 待ってから実行 (今のシーンに置いた実行役で動かす)
/// </summary>
public class CoroutineCommon : MonoBehaviour
{
    static CoroutineCommon runner;

    public static void Wait(float seconds, Action action)
    {
        if (runner == null)
        {
            runner = new GameObject("CoroutineCommon").AddComponent<CoroutineCommon>();
        }
        runner.StartCoroutine(IWait(seconds, action));
    }

    static IEnumerator IWait(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
