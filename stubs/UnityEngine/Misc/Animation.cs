// Stand-in for the Unity engine: the animator (see README). Nothing plays: parameters and the last state asked for are kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Avatar : Object
    {
    }

    public partial struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    public partial class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        AnimatorStateInfo currentState;

        public float speed = 1f;
        public bool applyRootMotion;
        public Avatar avatar;

        public bool GetBool(string name) => bools.TryGetValue(name, out var b) && b;
        public void SetBool(string name, bool value) => bools[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var f) ? f : 0f;
        public void SetFloat(string name, float value) => floats[name] = value;
        /// <summary>
        /// A trigger stays set here, because no transition ever consumes it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;

        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer, float normalizedTime) => currentState = new AnimatorStateInfo { normalizedTime = normalizedTime };
        public void Play(int stateNameHash, int layer, float normalizedTime) => currentState = new AnimatorStateInfo { normalizedTime = normalizedTime };
        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName, -1, 0f);

        /// <summary>
        /// The layer is ignored. The normalizedTime stays at whatever the last Play set, because
        /// nothing advances it as the engine does.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => currentState;
    }
}
