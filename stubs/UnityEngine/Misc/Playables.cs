// Stand-in for the Unity engine: playables and timelines (see README). Nothing plays.
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public partial struct PlayableBinding
    {
        public string streamName { get; set; }
        public Object sourceObject { get; set; }
    }

    public abstract partial class PlayableAsset : ScriptableObject
    {
        public virtual IEnumerable<PlayableBinding> outputs => new PlayableBinding[0];
    }

    public partial class PlayableDirector : Behaviour
    {
        readonly Dictionary<Object, Object> bindings = new Dictionary<Object, Object>();

        public PlayableAsset playableAsset;
        public double time;
        public double duration => 0d;

        public void SetGenericBinding(Object key, Object value)
        {
            if (key != null) bindings[key] = value;
        }
    }
}

namespace UnityEngine.Timeline
{
    /// <summary>A timeline asset: a playable asset with no tracks.</summary>
    public partial class TimelineAsset : UnityEngine.Playables.PlayableAsset
    {
    }
}
