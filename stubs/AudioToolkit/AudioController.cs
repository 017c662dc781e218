// Stand-in for Audio Toolkit (ClockStone): AudioController and AudioObject. No sound device: a played
// clip lasts a fixed length on the simulated clock, which IsPlaying reports.
using System.Collections.Generic;
using UnityEngine;

public class AudioObject
{
    public float clipLength { get; internal set; }
}

public static class AudioController
{
    const float ClipLength = 1f;
    static readonly Dictionary<string, float> started = new Dictionary<string, float>();

    public static AudioObject Play(string audioID)
    {
        started[audioID] = Time.time;
        return new AudioObject { clipLength = ClipLength };
    }

    public static bool IsPlaying(string audioID)
    {
        float t;
        return started.TryGetValue(audioID, out t) && Time.time >= t && Time.time < t + ClipLength;
    }
}
