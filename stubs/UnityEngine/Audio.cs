// Stand-in for Unity's AudioSource, AudioClip and AudioListener: nothing is heard; a source only
// keeps time so isPlaying ends when its clip would. Written from the callers.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        private float clipLeft, shotLeft;

        public bool isPlaying
        {
            get { return (clipLeft > 0f || shotLeft > 0f) && isActiveAndEnabled; }
        }

        // As in Unity, a disabled source or one on an inactive object does not play.
        public void Play()
        {
            if (clip != null && isActiveAndEnabled)
            {
                clipLeft = clip.length;
            }
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null && isActiveAndEnabled)
            {
                shotLeft = Math.Max(shotLeft, clip.length);
            }
        }

        public void Stop()
        {
            clipLeft = shotLeft = 0f;
        }

        internal override void EngineUpdate()
        {
            if (enabled)
            {
                // Sound plays in real time, whatever Time.timeScale is.
                float t = Time.unscaledDeltaTime * Math.Abs(pitch);
                clipLeft -= t;
                shotLeft -= t;
            }
        }
    }

    public class AudioListener : Behaviour
    {
    }
}
