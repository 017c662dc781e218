/*
 * Holds static failed, skipped and finished callbacks for ad results, each replaced by its own
 * setter.
 */
using UnityEngine;
using System;

public class UnityAdsUtility
{
    private struct UnityAdsCallback
    {
        public Action failed;
        public Action skipped;
        public Action finished;
    };

    static UnityAdsCallback unityads_callback;

    public static void Init()
    {
    }

    public static void UnityAdsShow()
    {
    }

    public static void SetUnityAdsEventFailed( Action failed )
    {
        // The struct is a static field, not a property, so this assignment changes the stored
        // value rather than a temporary copy.
        unityads_callback.failed = failed;
    }

    public static void SetUnityAdsEventSkipped( Action skipped )
    {
        unityads_callback.skipped = skipped;
    }

    public static void SetUnityAdsEventFinished( Action finished )
    {
        unityads_callback.finished = finished;
    }
}
