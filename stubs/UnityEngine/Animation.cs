// Stand-in for the Unity engine (UnityEngine): legacy Animation, AnimationState and AnimationClip — clips by name
// with a length, whose states advance their time once a frame and stop, loop, bounce or hold at the clip's end — and
// AnimationCurve with its Keyframes: a clip's curves move a transform's local position while it plays and when sampled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    // Keys with Unity's default (flat) tangents: the value eases from each key to the next, and holds before the first
    // and after the last.
    public sealed class AnimationCurve
    {
        readonly Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            for (int i = 1; i < keys.Length; i++)
                if (time < keys[i].time)
                    return Mathf.SmoothStep(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }

    public sealed class AnimationClip : Object
    {
        // The curves of a transform's local position ("localPosition.x", ".y" or ".z"), by the transform's path.
        readonly List<(string path, int axis, AnimationCurve curve)> curves = new List<(string, int, AnimationCurve)>();

        /// <summary>
        /// Settable here, and 1 second unless set, unlike Unity, where a clip's length is read-only
        /// and comes from its curves.
        /// </summary>
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }

        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            // The type argument is ignored, and the last letter of the property name picks the
            // axis ('x' gives 0). So every curve is taken as a local position axis, unlike Unity,
            // which binds the named property on a component of the given type.
            curves.Add((relativePath, propertyName[propertyName.Length - 1] - 'x', curve));
        }

        internal void SampleAt(Transform root, float time)
        {
            foreach (var c in curves)
            {
                Transform t = root.Find(c.path);
                if (t == null) continue;
                Vector3 p = t.localPosition;
                p[c.axis] = c.curve.Evaluate(time);
                t.localPosition = p;
            }
        }
    }

    public sealed class AnimationState : TrackedReference
    {
        internal float direction = 1f, fadeTo = 1f, fadeRate;
        internal bool fadeStop;
        internal readonly List<Transform> mixingTransforms = new List<Transform>();

        internal AnimationState(string name, AnimationClip clip, WrapMode wrapMode)
        {
            this.name = name;
            this.clip = clip;
            this.wrapMode = wrapMode;
        }

        public string name;
        public float time;
        public float speed = 1f;
        public float weight;
        public bool enabled;
        public int layer;
        public WrapMode wrapMode;
        public AnimationBlendMode blendMode;
        public AnimationClip clip { get; private set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        public void AddMixingTransform(Transform mix) { AddMixingTransform(mix, true); }
        /// <summary>
        /// recursive is ignored, and the list limits nothing that the state samples, unlike Unity,
        /// where mixing transforms restrict the state to those transforms and, when recursive, to
        /// their children.
        /// </summary>
        public void AddMixingTransform(Transform mix, bool recursive) { if (mix != null && !mixingTransforms.Contains(mix)) mixingTransforms.Add(mix); }
    }

    public sealed class Animation : Behaviour, IEnumerable, IFrameTicked
    {
        [Serializable]
        internal class ClipEntry { public string name; public AnimationClip clip; }

        [SerializeField] List<ClipEntry> m_Clips = new List<ClipEntry>();
        [SerializeField] AnimationClip m_Animation;
        [SerializeField] bool m_PlayAutomatically = true;
        [SerializeField] WrapMode m_WrapMode = WrapMode.Default;
        readonly List<AnimationState> states = new List<AnimationState>();
        readonly List<AnimationState> queued = new List<AnimationState>();
        bool ticked, stopCalled;

        public AnimationClip clip { get { return m_Animation; } set { m_Animation = value; } }
        public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }
        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            set { m_WrapMode = value; foreach (AnimationState s in states) s.wrapMode = value; }
        }
        public bool isPlaying { get { return states.Any(s => s.enabled); } }

        public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }

        public bool Play() { return Play(PlayMode.StopSameLayer); }
        public bool Play(PlayMode mode)
        {
            if (m_Animation == null) return false;
            if (this[m_Animation.name] == null) AddClip(m_Animation, m_Animation.name);
            return Play(m_Animation.name, mode);
        }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = Find(animation);
            if (state == null) return false;
            StopOthers(state, mode, 0f);
            state.enabled = true;
            state.weight = 1f;
            state.fadeRate = 0f;
            return true;
        }

        public void CrossFade(string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }
        public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            AnimationState state = Find(animation);
            if (state == null) return;
            StopOthers(state, mode, fadeLength);
            if (!state.enabled) { state.enabled = true; state.weight = fadeLength > 0f ? 0f : 1f; }
            Fade(state, 1f, fadeLength, false);
        }

        public void Blend(string animation) { Blend(animation, 1f, 0.3f); }
        public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }
        public void Blend(string animation, float targetWeight, float fadeLength)
        {
            AnimationState state = Find(animation);
            if (state == null) return;
            if (!state.enabled) { state.enabled = true; state.weight = fadeLength > 0f ? 0f : targetWeight; }
            Fade(state, targetWeight, fadeLength, false);
        }

        public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
        public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation, queue, PlayMode.StopSameLayer); }
        public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
        {
            AnimationState state = Find(animation);
            if (state == null) return null;
            if (queue == QueueMode.PlayNow || (!isPlaying && queued.Count == 0)) Play(animation, mode);
            else queued.Add(state);
            // The clip's own state is queued and returned, unlike Unity, which plays a queued clip
            // through a new copy of its state.
            return state;
        }

        public void Stop()
        {
            stopCalled = true;
            queued.Clear();
            foreach (AnimationState s in states) StopState(s);
        }
        public void Stop(string name)
        {
            stopCalled = true;
            AnimationState s = this[name];
            if (s == null) return;
            queued.RemoveAll(q => q == s);
            StopState(s);
        }

        public void Rewind() { foreach (AnimationState s in states) { s.time = 0f; s.direction = 1f; } }
        public void Rewind(string name) { AnimationState s = this[name]; if (s != null) { s.time = 0f; s.direction = 1f; } }
        public void Sample() { foreach (AnimationState s in states) if (s.enabled) SampleState(s); }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

        public AnimationClip GetClip(string name) { return m_Clips.FirstOrDefault(e => e.name == name)?.clip; }
        public int GetClipCount() { return m_Clips.Count; }
        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null || newName == null) return;
            RemoveClip(newName);
            m_Clips.Add(new ClipEntry { name = newName, clip = clip });
            states.Add(NewState(newName, clip));
        }
        public void RemoveClip(string clipName)
        {
            m_Clips.RemoveAll(e => e.name == clipName);
            queued.RemoveAll(s => s.name == clipName);
            states.RemoveAll(s => s.name == clipName);
        }

        public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }

        AnimationState NewState(string name, AnimationClip clip)
        {
            return new AnimationState(name, clip, clip.wrapMode != WrapMode.Default ? clip.wrapMode : m_WrapMode);
        }

        AnimationState Find(string name)
        {
            AnimationState state = this[name];
            if (state == null)
                Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found! Please attach an animation clip with the name '" + name + "' or call this function only for existing animations.");
            return state;
        }

        void StopOthers(AnimationState state, PlayMode mode, float fadeLength)
        {
            Func<AnimationState, bool> affected = s => s != state && (mode == PlayMode.StopAll || s.layer == state.layer);
            queued.RemoveAll(s => affected(s));
            foreach (AnimationState s in states.Where(affected).ToList())
                if (s.enabled) Fade(s, 0f, fadeLength, true);
        }

        static void Fade(AnimationState s, float target, float length, bool stopAtZero)
        {
            if (length <= 0f || s.weight == target)
            {
                s.weight = target;
                s.fadeRate = 0f;
                if (stopAtZero && target <= 0f) StopState(s);
                return;
            }
            s.fadeTo = target;
            s.fadeRate = Math.Abs(target - s.weight) / length;
            s.fadeStop = stopAtZero;
        }

        static void StopState(AnimationState s)
        {
            s.enabled = false;
            s.time = 0f;
            s.direction = 1f;
            s.fadeRate = 0f;
        }

        void IFrameTicked.FrameTick(float deltaTime)
        {
            if (!ticked)
            {
                ticked = true;
                if (m_PlayAutomatically && m_Animation != null && !stopCalled && !isPlaying) Play();
            }
            foreach (AnimationState s in states.ToList())
            {
                if (!s.enabled) continue;
                if (s.fadeRate > 0f)
                {
                    s.weight = Mathf.MoveTowards(s.weight, s.fadeTo, s.fadeRate * deltaTime);
                    if (s.weight == s.fadeTo)
                    {
                        s.fadeRate = 0f;
                        if (s.fadeStop && s.fadeTo <= 0f) { StopState(s); continue; }
                    }
                }
                Advance(s, deltaTime);
                if (s.enabled) SampleState(s);
            }
            if (queued.Count > 0 && !isPlaying)
            {
                AnimationState next = queued[0];
                queued.RemoveAt(0);
                Play(next.name, PlayMode.StopSameLayer);
            }
        }

        // A looping state's time past the clip's end is sampled as far into the clip's next pass.
        void SampleState(AnimationState s)
        {
            WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : m_WrapMode;
            // Weight and blend mode play no part here: each enabled state writes its curve values
            // outright, so with several enabled states the later one in the list wins, unlike
            // Unity, which mixes states by weight.
            s.clip.SampleAt(transform, mode == WrapMode.Loop ? Mathf.Repeat(s.time, s.length) : s.time);
        }

        void Advance(AnimationState s, float deltaTime)
        {
            float length = s.length;
            s.time += deltaTime * s.speed * s.direction;
            WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : m_WrapMode;
            switch (mode)
            {
                case WrapMode.Loop:
                    if (length > 0f) s.time -= (float)Math.Floor(s.time / length) * length;
                    else s.time = 0f;
                    break;
                case WrapMode.PingPong:
                    if (length <= 0f) { s.time = 0f; break; }
                    for (int i = 0; i < 64 && (s.time > length || s.time < 0f); i++)
                    {
                        s.time = s.time > length ? 2f * length - s.time : -s.time;
                        s.direction = -s.direction;
                    }
                    break;
                case WrapMode.ClampForever:
                    s.time = Mathf.Clamp(s.time, 0f, length);
                    break;
                default:
                    if (s.speed * s.direction >= 0f ? s.time >= length : s.time <= 0f) StopState(s);
                    break;
            }
        }

        internal override void OnCloned(Component source)
        {
            states.Clear();
            queued.Clear();
            foreach (ClipEntry e in m_Clips) if (e.clip != null) states.Add(NewState(e.name, e.clip));
        }

        // clips="name:length[:WrapMode];..." makes the clips (the first is the default clip unless one is set);
        // clip="name" names the default clip.
        internal override bool SetPrefabAttribute(string member, string value)
        {
            if (member == "clips")
            {
                foreach (string item in value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] p = item.Split(':');
                    string name = p[0].Trim();
                    AnimationClip c = GetClip(name);
                    if (c == null) { c = new AnimationClip { name = name }; AddClip(c, name); }
                    if (p.Length > 1) c.length = float.Parse(p[1].Trim(), CultureInfo.InvariantCulture);
                    if (p.Length > 2) c.wrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), p[2].Trim(), true);
                    AnimationState s = this[name];
                    if (p.Length > 2) s.wrapMode = c.wrapMode;
                    if (m_Animation == null) m_Animation = c;
                }
                return true;
            }
            if (member == "clip")
            {
                AnimationClip c = GetClip(value);
                if (c == null) { c = new AnimationClip { name = value }; AddClip(c, value); }
                m_Animation = c;
                return true;
            }
            return false;
        }
    }
}
