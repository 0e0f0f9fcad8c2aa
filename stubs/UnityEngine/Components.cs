// Stand-in for the game engine's built-in components and assets (UnityEngine): cameras (orthographic),
// colliders, the animator, particles, lights, renderers, text, audio and the asset types the scripts
// load. Sound is a device: playing a clip prints one line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        float Width => orthographicSize * 2f * Screen.width / Screen.height;

        /// <summary>
        /// Every camera works as orthographic here and its rotation is ignored; Unity also handles
        /// perspective cameras and maps points through the camera's rotation.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(d.x / Width + 0.5f, d.y / (2f * orthographicSize) + 0.5f, d.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v) =>
            transform.position + new Vector3((v.x - 0.5f) * Width, (v.y - 0.5f) * 2f * orthographicSize, v.z);

        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
    }

    /// <summary>A box with its centre and size in its object's space; every collider is a trigger here.</summary>
    public class Collider : Behaviour
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        Vector3 Min => transform.TransformPoint(center) - Half;
        Vector3 Max => transform.TransformPoint(center) + Half;
        Vector3 Half
        {
            get { Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
        }

        internal bool Overlaps(Collider o) =>
            Min.x <= o.Max.x && o.Min.x <= Max.x && Min.y <= o.Max.y && o.Min.y <= Max.y && Min.z <= o.Max.z && o.Min.z <= Max.z;

        public Vector3 ClosestPointOnBounds(Vector3 p)
        {
            Vector3 lo = Min, hi = Max;
            return new Vector3(Math.Clamp(p.x, lo.x, hi.x), Math.Clamp(p.y, lo.y, hi.y), Math.Clamp(p.z, lo.z, hi.z));
        }
    }

    public class BoxCollider : Collider { }
    /// <summary>
    /// A capsule is tested here as the box of center and size; Unity's capsule collider uses a
    /// radius, a height and a direction instead.
    /// </summary>
    public class CapsuleCollider : Collider { }

    /// <summary>One state of an animator controller: its clip's length, the events the clip fires and the state after it.</summary>
    public class AnimatorState
    {
        public string name;
        public float length = 1f;
        public (float time, string message)[] events = new (float, string)[0];
        public string next;
    }

    public struct AnimatorStateInfo
    {
        public int nameHash;
    }

    /// <summary>
    /// Parameters, states and clip events. The controller (its states and the rule that picks the
    /// next state from the parameters) is the host's: states and transition.
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public Dictionary<string, AnimatorState> states = new Dictionary<string, AnimatorState>();
        public Func<Animator, string> transition;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        AnimatorState current;
        float time, fired;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;
        public void SetTrigger(string name) => parameters[name] = true;

        /// <summary>For the controller's rule: whether the trigger was set, clearing it.</summary>
        public bool ConsumeTrigger(string name) => GetBool(name) & parameters.Remove(name);

        public void Play(string stateName, int layer = -1)
        {
            // A state name missing from states throws KeyNotFoundException here; Unity's
            // Animator.Play only logs a warning for a state it cannot find.
            current = states[stateName];
            time = 0f;
            fired = -1f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { nameHash = StringToHash(current?.name ?? "") };

        public static int StringToHash(string name)
        {
            int h = 17;
            foreach (char c in name) h = unchecked(h * 31 + c);
            return h;
        }

        void Update()
        {
            string next = transition?.Invoke(this);
            if (next != null) Play(next);
            if (current == null) return;
            AnimatorState state = current;
            time += Time.deltaTime * speed;
            foreach (var e in state.events.Where(e => e.time > fired && e.time <= time))
            {
                gameObject.SendMessage(e.message);
                if (current != state) return;
            }
            fired = time;
            if (time >= state.length && state.next != null) Play(state.next);
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;
        public bool Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool isPlaying;
        public void Play(bool withChildren = true) => isPlaying = true;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Texture : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// This stub always returns a shader, even for a name that is not defined; Unity's
        /// Shader.Find returns null when no shader has that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetTexture(string propertyName, Texture texture) => textures[propertyName] = texture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying;

        public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log("[sound] " + clip?.name);

        public void Play()
        {
            isPlaying = true;
            Debug.Log((loop ? "[sound loop] " : "[sound] ") + clip?.name);
        }

        public void Stop()
        {
            if (isPlaying) Debug.Log("[sound stop] " + clip?.name);
            isPlaying = false;
        }
    }
}
