// Stand-in for the Unity engine: animation curves and gradients (see README).
namespace UnityEngine
{
    [System.Serializable]
    public partial struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }

        public Keyframe(float time, float value) : this(time, value, 0f, 0f)
        {
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    // Evaluates as the engine does between keys (cubic Hermite with the keys' tangents) and clamps outside them.
    [System.Serializable]
    public partial class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys ?? new Keyframe[0];
        }

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            var last = keys[keys.Length - 1];
            if (time >= last.time) return last.value;
            for (int i = 1; i < keys.Length; i++)
            {
                var k0 = keys[i - 1];
                var k1 = keys[i];
                if (time > k1.time) continue;
                float dt = k1.time - k0.time;
                if (dt <= 0f) return k1.value;
                float t = (time - k0.time) / dt;
                float t2 = t * t;
                float t3 = t2 * t;
                // Tangents are always unweighted here. The engine's keyframes may carry weights
                // that change the shape of this segment.
                return (2f * t3 - 3f * t2 + 1f) * k0.value
                    + (t3 - 2f * t2 + t) * dt * k0.outTangent
                    + (-2f * t3 + 3f * t2) * k1.value
                    + (t3 - t2) * dt * k1.inTangent;
            }
            return last.value;
        }
    }

    [System.Serializable]
    public partial struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [System.Serializable]
    public partial struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    // Blends linearly between its keys; by default white throughout, as the engine's default gradient.
    [System.Serializable]
    public partial class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            if (colorKeys != null && colorKeys.Length > 0)
            {
                c = colorKeys[colorKeys.Length - 1].color;
                if (time <= colorKeys[0].time) c = colorKeys[0].color;
                else
                {
                    for (int i = 1; i < colorKeys.Length; i++)
                    {
                        if (time <= colorKeys[i].time)
                        {
                            var a = colorKeys[i - 1];
                            var b = colorKeys[i];
                            float span = b.time - a.time;
                            c = Color.Lerp(a.color, b.color, span <= 0f ? 1f : (time - a.time) / span);
                            break;
                        }
                    }
                }
            }
            float alpha = 1f;
            if (alphaKeys != null && alphaKeys.Length > 0)
            {
                alpha = alphaKeys[alphaKeys.Length - 1].alpha;
                if (time <= alphaKeys[0].time) alpha = alphaKeys[0].alpha;
                else
                {
                    for (int i = 1; i < alphaKeys.Length; i++)
                    {
                        if (time <= alphaKeys[i].time)
                        {
                            var a = alphaKeys[i - 1];
                            var b = alphaKeys[i];
                            float span = b.time - a.time;
                            alpha = Mathf.Lerp(a.alpha, b.alpha, span <= 0f ? 1f : (time - a.time) / span);
                            break;
                        }
                    }
                }
            }
            c.a = alpha;
            return c;
        }
    }
}
