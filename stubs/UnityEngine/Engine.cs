// Stand-in for the game engine's host loop (UnityEngine): the life cycle of components, one frame per
// Step, coroutines, Invoke, delayed Destroy, scene loading, prefabs and copies, trigger physics and the
// messages the engine and the native plug-ins send. The program that hosts the scripts (example/)
// registers the scenes and resources and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(float at, MonoBehaviour owner, string method)> invokes = new List<(float, MonoBehaviour, string)>();
        static readonly List<(float at, Object obj)> doomed = new List<(float, Object)>();
        static List<Action> later = new List<Action>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static bool building;

        public static bool Quit;
        public static string Scene;
        internal static int SceneIndex;

        /// <summary>Forgets every object, scene, resource, setting and plug-in state: a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear(); later.Clear(); scenes.Clear();
            resources.Clear(); ignoredLayers.Clear(); keysUp.Clear(); contacts.Clear();
            pendingScene = null; Scene = null; SceneIndex = 0; Quit = false;
            Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0;
            Random.rng = new System.Random(1);
            PlayerPrefs.values.Clear();
            Application.platform = RuntimePlatform.WindowsEditor;
            UICamera.hoveredObject = null;
            EasyTouch.Reset();
            Prime31.GoogleIAB.Reset();
            Social.localUser.authenticated = false;
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterResource(string path, Object obj)
        {
            if (obj is GameObject go) go.keep = true;
            resources[path] = obj;
        }

        /// <summary>Takes the object out of the scene: it is not found, woken or updated, only copied.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        /// <summary>What a native plug-in sends arrives on the next frame.</summary>
        public static void Later(Action message) => later.Add(message);

        public static void PressKey(KeyCode key) => keysUp.Add(key);

        public static void Pause(bool paused)
        {
            foreach (Component c in Components().Where(c => c.gameObject.activeInHierarchy)) Call(c, "OnApplicationPause", paused);
        }

        public static IEnumerable<Component> Components() => objects.Where(g => g.inScene).SelectMany(g => g.components).ToArray();

        /// <summary>Finds a scene object by name, active or not (what the host's buttons and plug-ins reach).</summary>
        public static GameObject FindAny(string name) => objects.FirstOrDefault(g => g.inScene && g.name == name);

        internal static void LoadLevel(string name) => pendingScene = name;

        public static void LoadNow(string name)
        {
            pendingScene = null;
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keep && !g.destroyed).ToArray())
                DestroyNow(go);
            Scene = name;
            SceneIndex = scenes.Keys.ToList().IndexOf(name);
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToArray()) Wake(go);
        }

        /// <summary>One frame of dt seconds: messages, Start, Update, triggers, coroutines, Invoke, end of frame, destroys, scene swap.</summary>
        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            Time.frameCount++;
            List<Action> now = later;
            later = new List<Action>();
            now.ForEach(a => a());

            Component[] live = Components().Where(Alive).ToArray();
            foreach (Component c in live.Where(c => !c.started && Alive(c))) { c.started = true; Call(c, "Start", null); }
            // Update is the only per-frame call here: FixedUpdate and LateUpdate are never sent,
            // and trigger messages come after Update. Unity runs physics and its trigger messages
            // before Update, and calls LateUpdate after it.
            foreach (Component c in live.Where(c => c.started && Alive(c))) Call(c, "Update", null);
            Triggers();
            RunRoutines(false);
            foreach (var inv in invokes.Where(i => i.at <= Time.time + 1e-4f).ToArray())
            {
                invokes.Remove(inv);
                if (!inv.owner.destroyed) Call(inv.owner, inv.method, null);
            }
            RunRoutines(true);
            foreach (var d in doomed.Where(d => d.at <= Time.time + 1e-4f).ToArray())
            {
                doomed.Remove(d);
                DestroyNow(d.obj);
            }
            keysUp.Clear();
            if (pendingScene != null) LoadNow(pendingScene);
        }

        static bool Alive(Component c) => !c.destroyed && c.gameObject.inScene && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine r in routines.ToArray())
            {
                if (!r.done && (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)) r.done = true;
                if (!r.done && r.Ready(endOfFrame)) r.Advance();
                if (r.done) routines.Remove(r);
            }
        }

        // Awake runs once, when a component is first on an active object in the scene.
        internal static void Wake(GameObject go)
        {
            if (building || !go.inScene || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray().Where(c => !c.awoken))
            {
                c.awoken = true;
                // OnEnable is never sent in this stub; Unity sends it right after Awake to each
                // enabled behaviour.
                Call(c, "Awake", null);
            }
            foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        /// <summary>Calls a script's message by name, public or not, converting a text argument to the parameter's type.</summary>
        internal static object Call(Component target, string name, object arg)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            if (m == null || target.destroyed) return null;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0) return m.Invoke(target, null);
            // Unity's SendMessage does no such conversion, so there a text argument fits only a
            // string parameter.
            if (arg is string s && ps[0].ParameterType != typeof(string))
                arg = Convert.ChangeType(s, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
            return m.Invoke(target, new[] { arg });
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj is null) return;
            doomed.Add((Time.time + delay, obj));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                // OnDisable is not sent before OnDestroy here; Unity sends it first to an enabled
                // behaviour on an active object.
                if (c.awoken) Call(c, "OnDestroy", null);
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        // A copy of a whole hierarchy: public fields are copied, and references into the original
        // point at the copies. Private fields start fresh, as the engine's copies do.
        internal static Object Clone(Object original)
        {
            if (!(original is GameObject) && !(original is Component)) return original.Copy();
            GameObject src = (original as GameObject) ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool was = building;
            building = true;
            GameObject copy = CopyTree(src, null, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
            {
                // Field values are copied by reference, and only arrays get new instances, so a
                // public List or class object is shared by the original and the copy here. Unity's
                // Instantiate gives the copy its own serialized copy, and also copies private
                // fields marked SerializeField.
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
            }
            building = was;
            Wake(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.SetActive(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null) go.transform.parent = parent;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components.Where(c => !(c is Transform)))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (!(value is Array a)) return value;
            Array n = (Array)a.Clone();
            for (int i = 0; i < n.Length; i++) n.SetValue(Map(n.GetValue(i), map), i);
            return n;
        }

        // A trigger enters when two enabled colliders on active objects start to overlap; both
        // objects get OnTriggerEnter, unless their layers were told to ignore each other.
        static void Triggers()
        {
            // No Rigidbody is needed here and only entering is reported; Unity sends trigger
            // messages only when one collider of the pair has a Rigidbody, and also sends
            // OnTriggerStay and OnTriggerExit.
            Collider[] cols = Components().OfType<Collider>().Where(Alive).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            var enters = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
                    int l1 = Math.Min(a.gameObject.layer, b.gameObject.layer), l2 = Math.Max(a.gameObject.layer, b.gameObject.layer);
                    if (ignoredLayers.Contains((l1, l2))) continue;
                    now.Add((a, b));
                    if (!contacts.Contains((a, b))) enters.Add((a, b));
                }
            contacts = now;
            foreach ((Collider a, Collider b) in enters)
            {
                a.gameObject.SendMessage("OnTriggerEnter", b);
                b.gameObject.SendMessage("OnTriggerEnter", a);
            }
        }
    }
}
