// Stand-in for the Unity engine: Time. A frame is a fixed step (captureDeltaTime, 1/30 s by default), so runs are deterministic (see README).
namespace UnityEngine
{
    public static partial class Time
    {
        static double s_Time;
        static double s_UnscaledTime;
        static double s_FixedTime;
        static double s_LevelLoadTime;
        static float s_DeltaTime;
        static float s_UnscaledDeltaTime;
        static float s_TimeScale = 1f;
        internal static bool s_InFixedStep;

        // The length of one frame of PlayerLoop.RunFrames, in unscaled seconds.
        public static float captureDeltaTime { get; set; } = 1f / 30f;

        public static float timeScale
        {
            get => s_TimeScale;
            set => s_TimeScale = value < 0f ? 0f : value;
        }

        public static int frameCount { get; private set; }
        public static float deltaTime => s_InFixedStep ? fixedDeltaTime : s_DeltaTime;
        public static float unscaledDeltaTime => s_UnscaledDeltaTime;
        public static float time => (float)(s_InFixedStep ? s_FixedTime : s_Time);
        public static float unscaledTime => (float)s_UnscaledTime;
        public static float timeSinceLevelLoad => (float)(s_Time - s_LevelLoadTime);
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static double FrameTime => s_Time;
        internal static double RealTime => s_UnscaledTime;

        internal static void BeginFrame()
        {
            frameCount++;
            s_UnscaledDeltaTime = captureDeltaTime;
            s_DeltaTime = captureDeltaTime * s_TimeScale;
            s_UnscaledTime += s_UnscaledDeltaTime;
            s_Time += s_DeltaTime;
        }

        // True while another fixed step fits into the time of this frame; advances fixed time by one step.
        internal static bool NextFixedStep()
        {
            if (fixedDeltaTime <= 0f || s_FixedTime + fixedDeltaTime > s_Time + 1e-9) return false;
            s_FixedTime += fixedDeltaTime;
            return true;
        }

        internal static void LevelLoaded() => s_LevelLoadTime = s_Time;
    }
}
