// Stand-in for the Unity engine: video (see README). Nothing plays.
namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip = 0, Url = 1 }

    public partial class VideoClip : Object
    {
    }

    public partial class VideoPlayer : Behaviour
    {
        public VideoSource source;
        public VideoClip clip;
    }
}
