// Stand-in for the Unity engine: audio (see README). Nothing plays: only the settings are kept.
namespace UnityEngine
{
    public partial class AudioClip : Object
    {
        public float length;
    }

    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;

        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public partial class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public static partial class AudioSettings
    {
        public delegate void AudioConfigurationChangeHandler(bool deviceWasChanged);

        // No audio device: the configuration never changes, so this never fires.
        public static event AudioConfigurationChangeHandler OnAudioConfigurationChanged
        {
            add { }
            remove { }
        }
    }
}

namespace UnityEngine.Audio
{
    public partial class AudioMixer : Object
    {
        readonly System.Collections.Generic.Dictionary<string, float> parameters = new System.Collections.Generic.Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }
    }
}
