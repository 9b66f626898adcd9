// Stand-in for the Unity engine (UnityEngine), not the engine itself: lights, particles, the
// animator with its animation events, renderers and sound. Nothing is drawn and no sound device is
// used: sprites and clips are blank placeholders with a name, and a source records what it plays.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class ParticleSystem : Component
    {
        public float emissionRate;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Plays states by name. events holds, per state, the animation events that its clip would
    /// (a time in seconds and a function name); a passed one is called on the scripts of this
    /// object.
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public readonly Dictionary<string, List<(float time, string function)>> events = new Dictionary<string, List<(float, string)>>();
        public string state;
        private float time;

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            time = normalizedTime;
        }

        private void Update()
        {
            float from = time;
            time += Time.deltaTime * speed;
            if (state != null && events.TryGetValue(state, out var clipEvents))
            {
                foreach (var clipEvent in clipEvents.FindAll(e => from < e.time && e.time <= time))
                {
                    Engine.SendAll(gameObject, clipEvent.function);
                }
            }
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name)
        {
            return colors.TryGetValue(name, out Color color) ? color : Color.white;
        }
    }

    public class Renderer : Behaviour
    {
        private Material own;

        /// <summary>
        /// This renderer's own copy.
        /// </summary>
        public Material material
        {
            get { return own ?? (own = new Material()); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying;
        /// <summary>
        /// The last clip started or shot, for the host to show.
        /// </summary>
        public AudioClip lastPlayed;

        public void Play()
        {
            isPlaying = true;
            lastPlayed = clip;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip shot)
        {
            lastPlayed = shot;
        }
    }
}
