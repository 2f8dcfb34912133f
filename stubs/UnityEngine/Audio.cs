// Stand-in for Unity's audio and legacy animation (no output): a source plays its clip for the clip's length, an Animation holds whether it plays.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        private AudioClip()
        {
        }

        // Seconds of sound; a placeholder clip (absent art) has none.
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private float startTime;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float pitch { get; set; } = 1f;

        // Playing from Play until Stop, or until the clip has run its length at this pitch (sound runs in real time).
        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null)
                {
                    return false;
                }
                if (loop)
                {
                    return true;
                }
                return Time.unscaledTime - startTime < clip.length / Mathf.Max(Mathf.Abs(pitch), 1e-6f);
            }
        }

        public void Play()
        {
            playing = clip != null;
            startTime = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class Animation : Behaviour
    {
        private bool playing;

        public bool Play()
        {
            playing = true;
            return true;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
