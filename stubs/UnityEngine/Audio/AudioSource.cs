// Stand-in for UnityEngine.AudioSource (Unity engine): nothing is heard; each play prints a log line,
// "[music] <clip> <volume>" for a looping source, "[sound] <clip>" otherwise.
using System.Globalization;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        public void Play()
        {
            if (!clip) return;
            if (loop) Engine.Log("[music] " + clip.name + " " + volume.ToString("0.##", CultureInfo.InvariantCulture));
            else PlayOneShot(clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip) Engine.Log("[sound] " + clip.name);
        }
    }
}
