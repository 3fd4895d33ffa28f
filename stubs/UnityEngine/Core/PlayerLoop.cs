// Stand-in for the Unity engine: the player loop; RunFrames(n) is the one call with which the start drives frames (see README).
namespace UnityEngine.PlayerLoop
{
    public static partial class PlayerLoop
    {
        // Runs n frames: pending scene loads, Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, end-of-frame, destroys.
        public static void RunFrames(int n)
        {
            for (int i = 0; i < n && !Application.s_Quit; i++) EngineLoop.RunFrame();
        }
    }
}
