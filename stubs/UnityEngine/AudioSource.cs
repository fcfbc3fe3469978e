// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip — no sound, but a clip plays for its length
// (in real time, as Unity's audio ignores Time.timeScale), loops, pauses and stops.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length = 1f;
    }

    public sealed class AudioSource : Behaviour, IFrameTicked
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        bool playing, paused, ticked, touched;
        float position, delay;
        readonly List<float> oneShots = new List<float>();

        public bool isPlaying { get { return !paused && (playing || oneShots.Count > 0); } }
        public float time
        {
            get { return position; }
            set { position = Mathf.Clamp(value, 0f, clip != null ? clip.length : 0f); }
        }

        public void Play()
        {
            touched = true;
            if (!CanPlay()) return;
            if (paused && playing) { paused = false; return; }
            paused = false;
            playing = clip != null;
            position = 0f;
            delay = 0f;
        }
        public void Play(ulong delay)
        {
            Play();
            this.delay = delay / 44100f;
        }
        public void Pause() { touched = true; paused = true; }
        public void Stop()
        {
            touched = true;
            playing = paused = false;
            position = delay = 0f;
            oneShots.Clear();
        }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        /// <summary>
        /// volumeScale is ignored; the one-shot only counts down its clip's length to keep
        /// isPlaying true, whereas Unity plays the clip with its volume scaled.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            touched = true;
            if (clip == null || !CanPlay()) return;
            paused = false;
            oneShots.Add(clip.length);
        }

        bool CanPlay()
        {
            if (isActiveAndEnabled) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        void IFrameTicked.FrameTick(float deltaTime)
        {
            if (!ticked)
            {
                ticked = true;
                if (playOnAwake && clip != null && !touched) Play();
            }
            if (paused) return;
            float step = Engine.unscaledDeltaTime * Math.Abs(pitch);
            for (int i = oneShots.Count - 1; i >= 0; i--)
                if ((oneShots[i] -= step) <= 0f) oneShots.RemoveAt(i);
            if (!playing) return;
            if (clip == null) { playing = false; position = 0f; return; }
            if (delay > 0f)
            {
                delay -= Engine.unscaledDeltaTime;
                if (delay > 0f) return;
                step = -delay * Math.Abs(pitch);
                delay = 0f;
            }
            position += step;
            float length = clip.length;
            if (position < length) return;
            if (loop && length > 0f) position %= length;
            else { playing = false; position = 0f; }
        }
    }
}
