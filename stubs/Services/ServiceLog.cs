// Stand-in support for the ad, promotion, analytics and device services: every call they get is
// logged (Debug.Log) and kept in Calls, so a test can see what the game asked for.
using System.Collections.Generic;
using UnityEngine;

public static class ServiceLog
{
    public static readonly List<string> Calls = new List<string>();

    internal static void Add(string call)
    {
        Calls.Add(call);
        Debug.Log("[service] " + call);
    }
}
