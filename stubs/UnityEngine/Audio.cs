// Stand-in for the Unity engine: sound. Nothing is heard; each clip played prints one line with its volume.
using System.Globalization;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        float sourceVolume = 1;

        public AudioClip clip;
        public float pitch = 1;

        /// <summary> Held to 0..1. </summary>
        public float volume { get { return sourceVolume; } set { sourceVolume = Mathf.Clamp01(value); } }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            AudioSource source = new AudioSource { volume = volume };
            Engine.Print(string.Format(CultureInfo.InvariantCulture, "sound {0} volume {1:0.##}", clip ? clip.name : "(none)", source.volume));
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "AudioSource clip={0} pitch={1:0.##} volume={2:0.##}", clip ? clip.name : "", pitch, volume);
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }
}
