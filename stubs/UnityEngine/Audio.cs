// Stand-in for UnityEngine's AudioSource and AudioClip: silent, but playback time advances and ends like Unity's.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? samples / (float)frequency : 0f; } }

        // Also makes the silent placeholder for a sound file that is missing here.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // The channels and stream arguments are ignored here, unlike Unity, whose clip keeps
            // its channel count.
            AudioClip c = new AudioClip();
            c.name = name; c.samples = lengthSamples; c.frequency = frequency;
            return c;
        }
    }

    public class AudioSource : Behaviour
    {
        static readonly List<AudioSource> _all = new List<AudioSource>();
        public AudioSource() { _all.Add(this); }

        AudioClip _clip;
        [NonSerialized] double _time;
        [NonSerialized] bool _playing;
        public bool loop;
        public float pitch = 1f;
        public float volume = 1f;

        public AudioClip clip
        {
            get { return _clip; }
            set { if (value != _clip) { _clip = value; _playing = false; _time = 0; } }
        }
        public bool isPlaying { get { return _playing; } }
        public float time
        {
            get { return (float)_time; }
            set { _time = _clip == null ? 0 : Math.Max(0, Math.Min(value, _clip.length)); }
        }
        public int timeSamples
        {
            get { return _clip == null ? 0 : (int)(_time * _clip.frequency); }
            set { _time = _clip == null ? 0 : Math.Max(0, Math.Min(value, _clip.samples)) / (double)_clip.frequency; }
        }

        // Play restarts a playing source, resumes a paused one, and otherwise starts at time.
        public void Play()
        {
            if (_clip == null) return;
            if (_playing) _time = 0;
            _playing = true;
        }
        public void Pause() { _playing = false; }
        public void Stop() { _playing = false; _time = 0; }

        internal static void Step(float unscaledDeltaTime)
        {
            _all.RemoveAll(s => s == null);
            foreach (AudioSource s in _all)
            {
                if (!s._playing) continue;
                // A disabled or inactive source stops, as in Unity.
                if (!s.enabled || !s.gameObject.activeInHierarchy) { s.Stop(); continue; }
                double len = s._clip == null ? 0 : s._clip.length;
                // A negative pitch holds the time still in this stub, whereas Unity plays the clip
                // backwards.
                s._time += unscaledDeltaTime * Math.Max(0f, s.pitch);
                if (s._time < len) continue;
                if (s.loop && len > 0) s._time %= len;
                else s.Stop();
            }
        }
    }
}
