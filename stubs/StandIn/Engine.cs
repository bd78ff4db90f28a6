/*
 * Stand-in only, not a Unity API: the frame loop, the scene and prefab registry and the input feed
 * that the Unity engine would provide. The console host (example/) and the tests drive the game
 * through this class: they register scene builders and prefabs, load a scene, feed input and run
 * frames of 1/30 s. It keeps Unity's life cycle: Awake and OnEnable when an object is first active
 * (after the whole scene is built, on a scene load), Start once before the first Update, then
 * Update, coroutines, Invoke, tweens, moving bodies, LateUpdate and OnPostRender every frame;
 * Destroy and scene loads take effect at the end of the frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Engine
    {
        /// <summary>
        /// Every frame here lasts exactly 1/30 s, so Time.deltaTime never varies, unlike Unity,
        /// where it follows the real frame time.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool building;
        internal static bool buildingPrefab;
        internal static int frame;
        static bool inFrame;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static string pendingScene;

        public static string activeScene { get; private set; }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Builds a prefab for Resources.Load and the scenes; it stays out of every scene.</summary>
        public static GameObject RegisterPrefab(string path, Func<GameObject> build)
        {
            buildingPrefab = true;
            try
            {
                return prefabs[path] = build();
            }
            finally
            {
                buildingPrefab = false;
            }
        }

        /// <summary>The active objects, in creation order.</summary>
        public static IEnumerable<GameObject> ActiveObjects() { return objects.Where(g => g.activeInHierarchy).ToList(); }

        /// <summary>The first active object of that name, or null.</summary>
        public static GameObject Named(string name) { return objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name); }

        /// <summary>The screen point where the main camera shows a world point.</summary>
        public static Vector2 WorldToScreen(Vector2 world)
        {
            Camera cam = Camera.main;
            // Unlike Unity's Camera.WorldToScreenPoint, this handles only an orthographic camera
            // and ignores its rotation. One world unit spans Screen.height / (2 *
            // orthographicSize) pixels, measured from the screen centre.
            float unit = cam.orthographicSize * 2 / Screen.height;
            Vector3 c = cam.transform.position;
            return new Vector2((world.x - c.x) / unit + Screen.width / 2f, (world.y - c.y) / unit + Screen.height / 2f);
        }

        internal static GameObject Prefab(string path)
        {
            GameObject go;
            return prefabs.TryGetValue(path, out go) ? go : null;
        }

        /// <summary>Forgets every object, scene, prefab and pending call, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            scenes.Clear();
            prefabs.Clear();
            toDestroy.Clear();
            nextFrame.Clear();
            pendingScene = null;
            activeScene = null;
            DG.Tweening.DOTween.Clear();
            frame = 0;
            Time.time = 0;
            Input.Clear();
        }

        /// <summary>Builds the named scene at once, as the player's first scene.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.Where(g => ReferenceEquals(g.transform.parent, null) && !g.keepOnLoad).ToList())
            {
                Destroy(go, true);
            }
            activeScene = name;
            building = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToList()) Refresh(go);
        }

        internal static void RequestScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            pendingScene = name;
        }

        public static void Later(Action action) { nextFrame.Add(action); }

        /// <summary>Runs frames for the given seconds.</summary>
        public static void Run(float seconds)
        {
            int count = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < count; i++) Step();
        }

        public static void Step()
        {
            inFrame = true;
            try
            {
                Frame();
            }
            finally
            {
                inFrame = false;
            }
        }

        static void Frame()
        {
            frame++;
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;

            List<Action> calls = nextFrame.ToList();
            nextFrame.Clear();
            foreach (Action a in calls) a();

            foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started).ToList())
            {
                if (!mb.isOn || mb.started) continue;
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in Behaviours().ToList()) if (mb.isOn && mb.started) Call(mb, "Update");
            foreach (MonoBehaviour mb in Behaviours().ToList())
            {
                foreach (var inv in mb.invokes.Where(i => i.Value <= Time.time).ToList())
                {
                    mb.invokes.Remove(inv);
                    Call(mb, inv.Key);
                }
                foreach (Coroutine c in mb.routines.ToList())
                {
                    if (!mb.routines.Contains(c) || c.resumeFrame > frame || c.resumeAt > Time.time) continue;
                    if (!Advance(c)) mb.routines.Remove(c);
                }
            }
            DG.Tweening.DOTween.Step(FrameTime);
            foreach (Rigidbody2D body in Find(typeof(Rigidbody2D)).Cast<Rigidbody2D>().ToList())
            {
                // A body here moves only by its velocity, and no gravity, drag, collision or
                // rotation is applied, unlike Unity's 2D physics.
                if (!body.isKinematic) body.transform.position += (Vector3)(body.velocity * FrameTime);
            }
            foreach (MonoBehaviour mb in Behaviours().ToList()) if (mb.isOn && mb.started) Call(mb, "LateUpdate");
            foreach (MonoBehaviour mb in Behaviours().ToList())
            {
                if (mb.isOn && mb.started && mb.GetComponent<Camera>() != null) Call(mb, "OnPostRender");
            }

            Input.EndFrame();
            foreach (Object o in toDestroy.ToList()) Destroy(o, true);
            toDestroy.Clear();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        /// <summary>Runs a coroutine up to its next yield; false when it has ended.</summary>
        internal static bool Advance(Coroutine c)
        {
            if (!c.routine.MoveNext()) return false;
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            // The host acts between frames, as the engine would in the next frame's Update.
            c.resumeFrame = frame + (inFrame ? 1 : 2);
            c.resumeAt = wait != null ? Time.time + wait.seconds : 0;
            return true;
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>());
        }

        internal static void Register(GameObject go)
        {
            if (!go.isPrefab) objects.Add(go);
        }

        /// <summary>Active objects, or the components of active objects, of the given type.</summary>
        internal static IEnumerable<Object> Find(Type type)
        {
            IEnumerable<GameObject> active = objects.Where(g => g.activeInHierarchy);
            if (type == typeof(GameObject)) return active;
            return active.SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        /// <summary>Calls Awake, OnEnable and OnDisable as the object's active state now asks.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building || go.isPrefab || go.destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.destroyed) continue;
                if (active && !mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                    if (mb.destroyed || go.destroyed) return;
                }
                bool on = active && mb.enabled;
                if (on && !mb.isOn)
                {
                    mb.isOn = true;
                    Call(mb, "OnEnable");
                }
                else if (!on && mb.isOn)
                {
                    mb.isOn = false;
                    if (!active) mb.routines.Clear();
                    Call(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static void Destroy(Object obj, bool now)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (!now)
            {
                toDestroy.Add(obj);
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) Retire(mb);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (Transform child in go.transform.children.ToList()) Destroy(child.gameObject, true);
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Retire(mb);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            Transform parent = go.transform.parent;
            if (!ReferenceEquals(parent, null)) parent.children.Remove(go.transform);
            objects.Remove(go);
        }

        static void Retire(MonoBehaviour mb)
        {
            if (mb.isOn)
            {
                mb.isOn = false;
                Call(mb, "OnDisable");
            }
            mb.routines.Clear();
            mb.invokes.Clear();
            if (mb.awoken) Call(mb, "OnDestroy");
        }

        /// <summary>Calls a parameterless method of a script by name, public or not, if it has one.</summary>
        internal static void Call(MonoBehaviour mb, string name)
        {
            if (mb.destroyed) return;
            Type type = mb.GetType();
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                object result = m.Invoke(mb, null);
                if (result is IEnumerator) mb.StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Console.WriteLine("Exception in " + type.Name + "." + name + ": " + e.InnerException);
            }
        }

        internal static Object Instantiate(Object original, Vector3? position = null, Quaternion? rotation = null)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            var map = new Dictionary<object, object>();
            GameObject copy = Clone(source, null, map);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            copy.name = source.name + "(Clone)";
            Refresh(copy);
            return original is Component ? (Object)map[original] : copy;
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name);
            map[source] = go;
            go.tag = source.tag;
            go.layer = source.layer;
            if (!source.activeSelf) go.SetActive(false);
            Transform st = source.transform;
            if (st is RectTransform)
            {
                // Only the anchoredPosition of a RectTransform is carried into the clone here,
                // while Unity's Instantiate copies the whole RectTransform.
                go.components[0] = new RectTransform { anchoredPosition = ((RectTransform)st).anchoredPosition };
                go.components[0]._go = go;
            }
            map[st] = go.transform;
            if (parent != null) go.transform.parent = parent;
            go.transform.localPosition = st.localPosition;
            go.transform.localRotation = st.localRotation;
            go.transform.localScale = st.localScale;
            foreach (Component c in source.components.Skip(1))
            {
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AddComponentInternal(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.children) Clone(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>Copies a component's fields; references inside the copied hierarchy point at the copies.</summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unity copies only serialized fields, but here every instance field not
                    // marked NonSerialized is copied, private ones included. A reference outside
                    // the copied hierarchy, or any object that is neither an array nor a generic
                    // list, such as a dictionary, ends up shared between the original and the
                    // clone.
                    if (f.IsNotSerialized) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            object mapped;
            if (map.TryGetValue(value, out mapped)) return mapped;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            return value;
        }
    }
}
