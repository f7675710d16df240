// Stand-in for Unity's built-in components: AudioSource, AudioListener, Camera, Canvas, Collider, BoxCollider, Rigidbody, ParticleSystem, Animation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Nothing is heard here.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public void Play() { }
        public void Stop() { }
    }

    public sealed class AudioListener : Behaviour { }

    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (var c in EngineHost.SceneComponents(true))
                    if (c is Camera cam && cam.enabled) { if (cam.tag == "MainCamera") return cam; any ??= cam; }
                return any;
            }
        }
    }

    public sealed class Canvas : Behaviour { }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        internal virtual float Reach(Vector3 p) => Vector3.Distance(transform.position, p);
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        // Distance from p to the box (0 inside), in world units.
        internal override float Reach(Vector3 p)
        {
            Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f, d = p - transform.TransformPoint(center);
            return new Vector3(Math.Max(Math.Abs(d.x) - Math.Abs(s.x), 0), Math.Max(Math.Abs(d.y) - Math.Abs(s.y), 0), Math.Max(Math.Abs(d.z) - Math.Abs(s.z), 0)).magnitude;
        }
    }

    // A body of mass 1 under gravity, moved on each fixed step.
    public sealed class Rigidbody : Component
    {
        static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        Vector3 force, velocity;
        public Rigidbody() { lock (bodies) bodies.Add(this); }
        public void AddForce(Vector3 f) => force += f;

        internal static void Step(float dt)
        {
            Rigidbody[] all;
            lock (bodies) { bodies.RemoveAll(b => b.destroyed); all = bodies.ToArray(); }
            foreach (var b in all)
            {
                if (b.go == null || b.go.isAsset || !b.go.activeInHierarchy) continue;
                b.velocity += (b.force + new Vector3(0, -9.81f, 0)) * dt;
                b.force = Vector3.zero;
                b.transform.position += b.velocity * dt;
            }
        }
    }

    // No particles are drawn: a played system counts as playing for one second, a placeholder effect's length.
    public sealed class ParticleSystem : Component
    {
        bool playing;
        float startedAt;
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying => playing && Time.time - startedAt < 1f;
        internal override void OnWake() { if (playOnAwake) Play(); }
        public void Play() { playing = true; startedAt = Time.time; }
        public void Stop() => playing = false;
    }

    // No animation clips come with the project, so a played clip is over at once.
    public sealed class Animation : Behaviour
    {
        public bool Play(string animation) => true;
    }
}
