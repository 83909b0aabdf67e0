// Stand-in for Unity's rigid bodies, joints, animation and audio components: a plain integrator
// for bodies in the fixed step, and audio, animation and particles that keep their play state
// where a test can read it. Nothing is simulated beyond that and nothing is heard or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        Vector3 force;

        static Rigidbody() { Engine.AfterFixedUpdate += Simulate; }

        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }

        public void AddForce(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: force += f / mass; break;
                case ForceMode.Acceleration: force += f; break;
                case ForceMode.Impulse: velocity += f / mass; break;
                case ForceMode.VelocityChange: velocity += f; break;
            }
        }

        // One fixed step: velocity from the forces gathered since the last step, position from
        // velocity. Kinematic bodies are moved by the scripts alone.
        static void Simulate()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var go in Engine.Objects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var body in go.GetComponents<Rigidbody>())
                {
                    if (!body.isKinematic)
                    {
                        body.velocity += body.force * dt;
                        body.transform.position += body.velocity * dt;
                    }
                    body.force = Vector3.zero;
                }
            }
        }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
    }

    public class ConfigurableJoint : Joint { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { float v; return parameters.TryGetValue(name, out v) ? v : 0f; }
    }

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
        public bool loop;
        public bool playOnAwake = true;
        float playStart = -1f;

        // What PlayOneShot was last given, and how many one-shots were played.
        public AudioClip lastOneShotClip { get; private set; }
        public float lastOneShotVolume { get; private set; }
        public int oneShotCount { get; private set; }

        public bool isPlaying
        {
            get
            {
                if (playStart < 0f || clip == null) return false;
                return loop || Time.time - playStart < clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f);
            }
        }

        public float time { get { return isPlaying ? Time.time - playStart : 0f; } }

        public void Play() { playStart = Time.time; }

        public void Stop() { playStart = -1f; }

        public void Pause() { playStart = -1f; }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            lastOneShotClip = clip;
            lastOneShotVolume = volumeScale;
            oneShotCount++;
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        // How many times the animation was rewound to its start.
        public int rewindCount { get; private set; }

        public bool Play() { isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
        public void Rewind() { rewindCount++; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int playCount { get; private set; }

        public void Play() { isPlaying = true; playCount++; }
        public void Stop() { isPlaying = false; }
    }
}
