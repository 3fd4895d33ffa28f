// Stand-in for the Unity engine: the post-processing package (see README).
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public partial class ParameterOverride<T>
    {
        public T value;
    }

    public sealed partial class FloatParameter : ParameterOverride<float>
    {
    }

    public sealed partial class BoolParameter : ParameterOverride<bool>
    {
    }

    public abstract partial class PostProcessEffectSettings : ScriptableObject
    {
        public BoolParameter enabled = new BoolParameter { value = true };
    }

    public sealed partial class DepthOfField : PostProcessEffectSettings
    {
        public FloatParameter focusDistance = new FloatParameter { value = 10f };
        public FloatParameter focalLength = new FloatParameter { value = 50f };
    }

    // The stand-in profile holds every effect: asking for one that is not there yet adds it.
    public partial class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            foreach (var setting in settings)
            {
                if (setting is T found)
                {
                    outSetting = found;
                    return true;
                }
            }
            // Unity's TryGetSettings would return false with a null setting here instead.
            outSetting = (T)CreateInstance(typeof(T));
            settings.Add(outSetting);
            return true;
        }
    }

    public partial class PostProcessVolume : MonoBehaviour
    {
        PostProcessProfile internalProfile;

        public float weight = 1f;

        public PostProcessProfile profile
        {
            get
            {
                if (internalProfile == null) internalProfile = ScriptableObject.CreateInstance<PostProcessProfile>();
                return internalProfile;
            }
            set => internalProfile = value;
        }
    }

    public sealed partial class PostProcessLayer : MonoBehaviour
    {
        public enum Antialiasing
        {
            None,
            FastApproximateAntialiasing,
            SubpixelMorphologicalAntialiasing,
            TemporalAntialiasing
        }

        public Antialiasing antialiasingMode;
    }
}
