// Stand-in for the Unity engine (UnityEngine): Time on the simulated clock (fixed 1/60 s frames driven by UnityHost).
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return UnityHost.DeltaTime; } }
        public static float time { get { return (float)UnityHost.now; } }
        public static float realtimeSinceStartup { get { return (float)UnityHost.now; } }
        public static float timeSinceLevelLoad { get { return (float)(UnityHost.now - UnityHost.levelLoaded); } }
    }
}
