// Stand-in for the Unity engine's built-in components and assets: renderers, materials, meshes,
// colliders and rigidbodies (plain motion and trigger overlaps), the camera (a flat projection),
// the Animator (parameters, and clip events from the host's table), legacy Animation, particle
// systems and text meshes. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Plain objects stand in for engine assets and components, and nothing is drawn. Rigidbodies
    /// change velocity at once, Physics.Step moves active bodies and reports new overlaps of
    /// trigger boxes, and Camera maps world units to pixels at a fixed scale. The Animator fires
    /// each host-listed clip event as its time passes and resumes clips it cut short.
    /// </summary>
    public class Sprite : Object { }
    public class Texture : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, unlike Unity, which returns null when no shader has
        /// that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public void SetFloat(string property, float value) => values[property] = value;
        public float GetFloat(string property) => values.TryGetValue(property, out object v) ? (float)v : 0;
        public void SetColor(string property, Color value) => values[property] = value;
        public void SetTexture(string property, Texture value) => values[property] = value;
        public void SetTextureOffset(string property, Vector2 value) => values[property + "_Offset"] = value;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
    }

    public class Renderer : Component
    {
        Material[] mats;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Material[] materials
        {
            get => mats ??= new[] { new Material { name = name } };
            set => mats = value;
        }
        /// <summary>
        /// Here material and sharedMaterial are the same first object of the array, unlike Unity,
        /// where reading material gives the renderer its own copy.
        /// </summary>
        public Material material { get => materials.FirstOrDefault(); set => materials = new[] { value }; }
        public Material sharedMaterial { get => material; set => material = value; }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } = new Mesh(); }
    public class SpriteRenderer : Renderer { public Color color { get; set; } = Color.white; public Sprite sprite { get; set; } }
    public class TrailRenderer : Renderer
    {
        public int positionCount { get; private set; }
        /// <summary>
        /// In this stub positionCount only ever goes back to zero, whereas Unity's trail adds
        /// positions as it moves.
        /// </summary>
        public void Clear() => positionCount = 0;
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
        public bool enabled { get; set; } = true;
        internal virtual Vector3 Size => Vector3.one;
        internal virtual Vector3 Center => Vector3.zero;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 Size => size;
        internal override Vector3 Center => center;
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    /// <summary>A plain body: forces change its velocity, gravity pulls it, each physics step moves it.</summary>
    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            velocity += mode switch
            {
                ForceMode.Force => force * Time.fixedDeltaTime / mass,
                ForceMode.Acceleration => force * Time.fixedDeltaTime,
                ForceMode.Impulse => force / mass,
                _ => force,
            };
        }
        public void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += torque * Time.fixedDeltaTime / mass; }
        public void AddExplosionForce(float force, Vector3 position, float radius)
        {
            Vector3 away = transform.position - position;
            float falloff = radius > 0 ? Math.Max(0, 1 - away.magnitude / radius) : 1;
            AddForce(away.normalized * force * falloff, ForceMode.Impulse);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>One physics step: bodies move, and triggers that start to overlap get OnTriggerEnter.</summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var all = Runtime.SceneComponents().Where(c => c.gameObject.activeInHierarchy).ToList();
            foreach (Rigidbody body in all.OfType<Rigidbody>().Where(b => !b.isKinematic))
            {
                if (body.useGravity) body.velocity += gravity * dt;
                body.transform.position += body.velocity * dt;
                if (body.angularVelocity.magnitude > 0) body.transform.Rotate(body.angularVelocity * dt * Mathf.Rad2Deg);
            }
            var colliders = all.OfType<Collider>().Where(c => c.enabled).ToList();
            touching.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (ReferenceEquals(a.gameObject, b.gameObject) || !(a.isTrigger || b.isTrigger)) continue;
                    if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) continue;
                    bool overlap = Overlap(a, b);
                    // Only OnTriggerEnter is sent here; unlike Unity, a pair that stops
                    // overlapping gets no OnTriggerExit, no OnTriggerStay is sent, boxes ignore
                    // rotation, and solid colliders never push bodies apart.
                    if (!overlap) { touching.Remove((a, b)); continue; }
                    if (!touching.Add((a, b))) continue;
                    foreach (MonoBehaviour m in a.GetComponents<MonoBehaviour>()) Runtime.Send(m, "OnTriggerEnter", b);
                    foreach (MonoBehaviour m in b.GetComponents<MonoBehaviour>()) Runtime.Send(m, "OnTriggerEnter", a);
                }
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 ca = a.transform.position + a.Center, cb = b.transform.position + b.Center;
            Vector3 sa = Scale(a.Size, a.transform.localScale) / 2, sb = Scale(b.Size, b.transform.localScale) / 2;
            return Math.Abs(ca.x - cb.x) <= sa.x + sb.x && Math.Abs(ca.y - cb.y) <= sa.y + sb.y && Math.Abs(ca.z - cb.z) <= sa.z + sb.z;
        }

        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(Math.Abs(a.x * b.x), Math.Abs(a.y * b.y), Math.Abs(a.z * b.z));
    }

    /// <summary>A flat camera: one world unit is a hundred pixels, the screen's centre is its position.</summary>
    public class Camera : Behaviour
    {
        const float PixelsPerUnit = 100;
        public static Camera main
            => Runtime.SceneComponents().OfType<Camera>().Where(c => c.gameObject.activeInHierarchy)
                   .OrderByDescending(c => c.CompareTag("MainCamera")).FirstOrDefault();
        public Ray ScreenPointToRay(Vector3 p)
            => new Ray(transform.position + new Vector3((p.x - Screen.width / 2f) / PixelsPerUnit, (p.y - Screen.height / 2f) / PixelsPerUnit, 0), Vector3.forward);
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 d = w - transform.position;
            return new Vector3(d.x * PixelsPerUnit + Screen.width / 2f, d.y * PixelsPerUnit + Screen.height / 2f, d.z);
        }
    }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; internal set; }
        public AnimatorControllerParameterType type { get; internal set; }
    }

    /// <summary>
    /// Keeps its parameters. A clip is data: the host lists, for a parameter, the methods the clip
    /// calls and when. Setting that parameter starts its clip (in place of the one playing); clearing
    /// it stops it. A clip cut short by another starts again once that one is over, if its bool still
    /// holds (as Unity's states go by their conditions). The clip's time runs with the Animator's speed.
    /// </summary>
    public class Animator : Behaviour
    {
        class Clip { public string parameter; public List<(float time, string method, object arg)> events; }

        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        Clip playing;
        readonly List<Clip> cutShort = new List<Clip>();
        float clipTime;
        int nextEvent;

        public float speed { get; set; } = 1;
        public bool applyRootMotion { get; set; }
        public float playbackTime { get; set; }
        /// <summary>The clip playing now, by the parameter that started it; null when none.</summary>
        public string PlayingClip => playing?.parameter;

        /// <summary>
        /// The host's table: the clip started by a parameter calls these methods at these times.
        /// A method may carry an int argument, as "PlaySFX(3)".
        /// </summary>
        public Animator AddClip(string parameter, params (float time, string method)[] events)
        {
            clips[parameter] = new Clip
            {
                parameter = parameter,
                events = events.OrderBy(e => e.time).Select(e =>
                {
                    int open = e.method.IndexOf('(');
                    return open < 0 ? (e.time, e.method, (object)null)
                        : (e.time, e.method.Substring(0, open), (object)int.Parse(e.method.Substring(open + 1).TrimEnd(')')));
                }).ToList()
            };
            if (!values.ContainsKey(parameter)) values[parameter] = false;
            return this;
        }

        public AnimatorControllerParameter[] parameters
            => values.Select(v => new AnimatorControllerParameter
            {
                name = v.Key,
                type = v.Value is bool ? AnimatorControllerParameterType.Bool : v.Value is int ? AnimatorControllerParameterType.Int : AnimatorControllerParameterType.Float
            }).ToArray();

        public bool GetBool(string name) => values.TryGetValue(name, out object v) && v is bool b && b;
        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            values[name] = value;
            if (value && !was) StartClip(name);
            else if (!value && playing?.parameter == name) EndClip();
        }
        public void SetTrigger(string name) => StartClip(name);
        public float GetFloat(string name) => values.TryGetValue(name, out object v) && v is float f ? f : 0;
        public void SetFloat(string name, float value) => values[name] = value;
        public int GetInteger(string name) => values.TryGetValue(name, out object v) && v is int i ? i : 0;
        public void SetInteger(string name, int value) => values[name] = value;
        /// <summary>
        /// Always false here; Unity reports whether the layer is blending between states.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;
        /// <summary>
        /// stateName and layer are ignored: this only stops the clip and forgets the cut-short
        /// ones, where Unity plays the named state.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { playing = null; cutShort.Clear(); playbackTime = normalizedTime; }

        /// <summary>Back to the default state: every bool cleared and no clip playing.</summary>
        public void Rebind()
        {
            foreach (string key in values.Keys.ToList()) if (values[key] is bool) values[key] = false;
            playing = null;
            cutShort.Clear();
        }

        void StartClip(string parameter)
        {
            if (!clips.TryGetValue(parameter, out Clip clip)) return;
            cutShort.Remove(clip);
            if (playing != null && playing != clip) cutShort.Add(playing);
            playing = clip;
            clipTime = 0;
            nextEvent = 0;
            if (!Runtime.tickers.Contains(Tick)) Runtime.tickers.Add(Tick);
        }

        void Tick()
        {
            if (destroyed) { Runtime.tickers.Remove(Tick); return; }
            if (playing == null || !enabled || !gameObject.activeInHierarchy || gameObject.isPrefab) return;
            clipTime += Time.deltaTime * speed;
            Clip clip = playing;
            while (playing == clip && nextEvent < clip.events.Count && clip.events[nextEvent].time <= clipTime + 1e-5f)
            {
                var e = clip.events[nextEvent++];
                bool received = false;
                foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
                    received |= Runtime.Send(m, e.method, e.arg == null ? new object[0] : new[] { e.arg });
                if (!received) Debug.LogError("AnimationEvent '" + e.method + "' on " + name + " has no receiver");
            }
            if (playing == clip && nextEvent >= clip.events.Count) EndClip();
        }

        /// <summary>The clip is over: the last one it cut short whose bool still holds starts again.</summary>
        void EndClip()
        {
            playing = null;
            while (playing == null && cutShort.Count > 0)
            {
                Clip last = cutShort[cutShort.Count - 1];
                cutShort.RemoveAt(cutShort.Count - 1);
                if (GetBool(last.parameter)) StartClip(last.parameter);
            }
        }
    }

    public class AnimationClip : Object { }

    /// <summary>Legacy animation: remembers which clip was played last.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clipsByName = new Dictionary<string, AnimationClip>();
        public AnimationClip clip { get; set; }
        public string LastPlayed { get; private set; }
        public AnimationClip GetClip(string name)
        {
            if (!clipsByName.TryGetValue(name, out AnimationClip c)) clipsByName[name] = c = new AnimationClip { name = name };
            return c;
        }
        public bool Play() { LastPlayed = clip?.name; return clip != null; }
        /// <summary>
        /// Any name plays here, because GetClip makes a missing clip; in Unity, GetClip gives null
        /// for an unknown name and Play returns false.
        /// </summary>
        public bool Play(string name) { clip = GetClip(name); return Play(); }
    }

    public class AnimationCurve
    {
        readonly SortedList<float, float> keys = new SortedList<float, float>();
        public int AddKey(float time, float value) { keys[time] = value; return keys.IndexOfKey(time); }
        public float Evaluate(float time)
        {
            if (keys.Count == 0) return time;
            if (time <= keys.Keys[0]) return keys.Values[0];
            for (int i = 1; i < keys.Count; i++)
                if (time <= keys.Keys[i])
                {
                    float f = (time - keys.Keys[i - 1]) / (keys.Keys[i] - keys.Keys[i - 1]);
                    // Straight-line interpolation between keys, unlike Unity, which follows each
                    // key's tangents.
                    return keys.Values[i - 1] + (keys.Values[i] - keys.Values[i - 1]) * f;
                }
            return keys.Values[keys.Count - 1];
        }
    }

    /// <summary>Records that it plays, and the settings written through main.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int emitted { get; private set; }
        float rotation;
        Color color = Color.white;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void Emit(int count) => emitted += count;
        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve startRotation { get => system.rotation; set => system.rotation = value.constant; }
            public MinMaxGradient startColor { get => system.color; set => system.color = value.color; }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public static implicit operator MinMaxCurve(float value) => new MinMaxCurve { constant = value };
        }

        public struct MinMaxGradient
        {
            public Color color { get; set; }
            public static implicit operator MinMaxGradient(Color value) => new MinMaxGradient { color = value };
        }
    }
}
