// Stand-in for the Unity engine: particle systems (see README). Nothing simulates: the module values are kept.
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public partial class ParticleSystem : Component
    {
        MinMaxGradient startColor = new MinMaxGradient(Color.white);
        MinMaxCurve rateOverTime = new MinMaxCurve(10f);
        int maxParticles = 1000;
        float duration = 5f;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        public void Play() { }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { }
        public void Clear() { }
        public void Emit(int count) { }

        public partial struct MinMaxCurve
        {
            public float constant { get; set; }

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public partial struct MinMaxGradient
        {
            public Color color { get; set; }

            public MinMaxGradient(Color color)
            {
                this.color = color;
            }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        // Like the engine's modules: a handle on the system, so writes reach it.
        public partial struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxGradient startColor
            {
                get => system.startColor;
                set => system.startColor = value;
            }

            public int maxParticles
            {
                get => system.maxParticles;
                set => system.maxParticles = value;
            }

            public float duration => system.duration;
        }

        public partial struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve rateOverTime
            {
                get => system.rateOverTime;
                set => system.rateOverTime = value;
            }

            public float rateOverTimeMultiplier
            {
                get => system.rateOverTime.constant;
                // Replaces the curve with a constant one, while Unity scales whatever curve is
                // set; the two agree only for a constant curve.
                set => system.rateOverTime = new MinMaxCurve(value);
            }
        }
    }
}
