// Stand-in for the Unity engine (UnityEngine): ParticleSystem and the legacy ParticleEmitter — nothing is drawn, but
// particles are counted: emitted while playing, each batch living for its lifetime.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Live particles as batches emitted together, each with the time it has left.
    internal sealed class ParticleBatches
    {
        readonly List<int> counts = new List<int>();
        readonly List<float> lives = new List<float>();
        internal int count { get; private set; }

        internal void Add(int n, float life, int max)
        {
            n = Math.Min(n, max - count);
            if (n <= 0 || life <= 0f) return;
            counts.Add(n);
            lives.Add(life);
            count += n;
        }

        internal void Age(float deltaTime)
        {
            for (int i = lives.Count - 1; i >= 0; i--)
            {
                if ((lives[i] -= deltaTime) > 0f) continue;
                count -= counts[i];
                counts.RemoveAt(i);
                lives.RemoveAt(i);
            }
        }

        internal void Clear() { counts.Clear(); lives.Clear(); count = 0; }
    }

    public sealed class ParticleSystem : Component, IFrameTicked
    {
        public float duration = 5f;
        public bool loop = true;
        public bool playOnAwake = true;
        public float emissionRate = 10f;
        public float startLifetime = 5f;
        public int maxParticles = 1000;

        bool playing, paused, ticked, touched;
        float position, emitCarry;
        readonly ParticleBatches particles = new ParticleBatches();

        public bool isPlaying { get { return playing && !paused; } }
        public bool isPaused { get { return paused; } }
        public bool isStopped { get { return !playing && !paused; } }
        public float time { get { return position; } set { position = Mathf.Clamp(value, 0f, duration); } }
        public int particleCount { get { return particles.count; } }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (ParticleSystem ps in Systems(withChildren)) ps.PlaySelf(); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (ParticleSystem ps in Systems(withChildren)) { ps.touched = true; ps.playing = ps.paused = false; } }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (ParticleSystem ps in Systems(withChildren)) { ps.touched = true; ps.paused = true; } }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { foreach (ParticleSystem ps in Systems(withChildren)) ps.particles.Clear(); }
        public void Emit(int count) { particles.Add(count, startLifetime, maxParticles); }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren) { return Systems(withChildren).Any(ps => ps.playing || ps.particles.count > 0); }

        void PlaySelf()
        {
            touched = true;
            if (paused && playing) { paused = false; return; }
            paused = false;
            if (playing) return;
            playing = true;
            position = emitCarry = 0f;
        }

        void IFrameTicked.FrameTick(float deltaTime)
        {
            if (!ticked)
            {
                ticked = true;
                if (playOnAwake && !touched) PlaySelf();
            }
            if (paused) return;
            particles.Age(deltaTime);
            if (!playing) return;
            float emitting = loop ? deltaTime : Math.Max(0f, Math.Min(deltaTime, duration - position));
            emitCarry += emissionRate * emitting;
            int n = (int)emitCarry;
            emitCarry -= n;
            particles.Add(n, startLifetime, maxParticles);
            position += deltaTime;
            if (position < duration) return;
            if (loop && duration > 0f) position %= duration;
            else { playing = false; position = duration; }
        }
    }

    public class ParticleEmitter : Component, IFrameTicked
    {
        public bool emit = true;
        public float minEnergy = 3f, maxEnergy = 3f;
        public float minEmission = 50f, maxEmission = 50f;

        readonly ParticleBatches particles = new ParticleBatches();
        float emitCarry;

        public int particleCount { get { return particles.count; } }
        float energy { get { return (minEnergy + maxEnergy) * 0.5f; } }

        public void Emit() { Emit((int)Math.Round((minEmission + maxEmission) * 0.5f)); }
        public void Emit(int count) { particles.Add(count, energy, int.MaxValue); }
        public void ClearParticles() { particles.Clear(); }

        void IFrameTicked.FrameTick(float deltaTime)
        {
            particles.Age(deltaTime);
            if (!emit) { emitCarry = 0f; return; }
            emitCarry += (minEmission + maxEmission) * 0.5f * deltaTime;
            int n = (int)emitCarry;
            emitCarry -= n;
            particles.Add(n, energy, int.MaxValue);
        }
    }
}
