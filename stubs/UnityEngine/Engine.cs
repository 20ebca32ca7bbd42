// The engine stand-in's own frame loop (not a Unity API): single-threaded and deterministic, in frames of
// 1/60 s. The host (player/) and the tests drive it: Step, Run, Press, Click, scenes and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        private static List<(Object target, double at)> s_PendingDestroys = new List<(Object, double)>();
        private static HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        private static int? s_PendingScene;

        internal static int frame;

        /// <summary>Errors and exceptions logged since the last Reset.</summary>
        public static int ErrorCount { get; internal set; }
        /// <summary>Names of the clips that audio sources started, in order.</summary>
        public static List<string> Sounds { get; } = new List<string>();
        public static Texture2D CursorTexture { get; internal set; }
        public static bool QuitRequested { get; internal set; }
        public static string SceneName { get; private set; } = string.Empty;

        public static void AddScene(string name, Action build) { scenes.Add((name, build)); }

        /// <summary>Serves the asset from Resources.Load; a GameObject becomes a prefab outside the scene.</summary>
        public static void AddResource(string path, Object asset)
        {
            if (asset is GameObject go) MakeAsset(go);
            resources[path] = asset;
        }

        /// <summary>Takes the object out of the scene, as a prefab: it stays active but never wakes.</summary>
        public static void MakeAsset(GameObject go)
        {
            go.asset = true;
            go.activeField = true;
            objects.Remove(go);
        }

        public static void Press(KeyCode key) { Input.s_Key = key; }

        public static void Click(GameObject target)
        {
            Button button = target.GetComponent<Button>();
            Toggle toggle = target.GetComponent<Toggle>();
            Collider collider = target.GetComponent<Collider>();
            if (button != null)
            {
                if (target.activeInHierarchy && button.interactable && button.enabled) button.onClick.Invoke();
            }
            else if (toggle != null) toggle.isOn = !toggle.isOn;
            else if (collider != null && collider.enabled && target.activeInHierarchy) Send(target, "OnMouseDown", null);
        }

        /// <summary>The first active object with that name, or null.</summary>
        public static GameObject Find(string name)
        {
            return objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0 && !QuitRequested; i--) Step();
        }

        public static void Step()
        {
            frame++;
            Time.Advance();
            UpdateContacts();
            // Behaviours added during this frame get no Start or Update before the next one, and their
            // coroutines already ran to their first yield, so one snapshot serves the three phases.
            MonoBehaviour[] snapshot = behaviours.ToArray();
            foreach (MonoBehaviour b in snapshot)
            {
                if (b.destroyed || b.started || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                b.started = true;
                Call(b, "Start", null);
            }
            foreach (MonoBehaviour b in snapshot)
            {
                if (!b.destroyed && b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update", null);
            }
            foreach (MonoBehaviour b in snapshot)
            {
                foreach (Coroutine c in b.coroutines.ToArray())
                {
                    if (!c.done && c.lastFrame != frame && Time.s_Time + 1e-6 >= c.resumeAt) Advance(c);
                }
                b.coroutines.RemoveAll(c => c.done);
            }
            DG.Tweening.DOTween.Update();
            Input.s_Key = KeyCode.None;
            foreach (var pending in s_PendingDestroys.Where(p => p.at <= Time.s_Time + 1e-6).ToArray())
            {
                s_PendingDestroys.Remove(pending);
                DestroyNow(pending.target);
            }
            if (s_PendingScene.HasValue) LoadNow(s_PendingScene.Value);
        }

        /// <summary>Destroys every object, kept ones too, and clears all engine state: for tests.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects) { o.destroyed = true; foreach (Component c in o.components) c.destroyed = true; }
            objects = new List<GameObject>();
            behaviours = new List<MonoBehaviour>();
            s_PendingDestroys = new List<(Object, double)>();
            s_Contacts = new HashSet<(Collider, Collider)>();
            s_PendingScene = null;
            scenes.Clear();
            resources.Clear();
            Sounds.Clear();
            GameJolt.API.Trophies.Unlocked.Clear();
            DG.Tweening.DOTween.Clear();
            Time.Reset();
            Input.s_Key = KeyCode.None;
            PlayerPrefs.Clear();
            Screen.Reset();
            frame = 0;
            ErrorCount = 0;
            CursorTexture = null;
            QuitRequested = false;
            SceneName = string.Empty;
        }

        internal static void LoadScene(int index) { s_PendingScene = index; }

        internal static void LoadScene(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.");
            else s_PendingScene = index;
        }

        private static void LoadNow(int index)
        {
            s_PendingScene = null;
            foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.kept).ToArray()) DestroyNow(o);
            SceneName = scenes[index].name;
            scenes[index].build();
        }

        internal static void Destroy(Object target, float delay)
        {
            if (target is null) return;
            s_PendingDestroys.Add((target, Time.s_Time + delay));
        }

        private static void DestroyNow(Object target)
        {
            if (target.destroyed) return;
            if (target is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject o in tree.Where(o => o.activeInHierarchy))
                    foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
                        if (b.awoken && b.enabled) Call(b, "OnDisable", null);
                foreach (GameObject o in tree)
                    foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
                        if (b.awoken) Call(b, "OnDestroy", null);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (GameObject o in tree)
                {
                    o.destroyed = true;
                    foreach (Component c in o.components) Forget(c);
                    objects.Remove(o);
                }
            }
            else if (target is Component component)
            {
                if (component is MonoBehaviour b && b.awoken)
                {
                    if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable", null);
                    Call(b, "OnDestroy", null);
                }
                component.gameObject.components.Remove(component);
                Forget(component);
            }
            else target.destroyed = true;
        }

        private static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b)
            {
                b.StopAllCoroutines();
                behaviours.Remove(b);
            }
        }

        private static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, into);
        }

        /// <summary>Sends Awake and OnEnable, or OnDisable, where an object's place in the hierarchy changed.</summary>
        internal static void Refresh(GameObject go)
        {
            bool active = go.activeInHierarchy;
            if (active != go.wasActive)
            {
                go.wasActive = active;
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (b.destroyed) continue;
                    if (active) Wake(b);
                    else
                    {
                        if (b.awoken && b.enabled) Call(b, "OnDisable", null);
                        b.StopAllCoroutines();
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake", null);
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable", null);
        }

        internal static void Advance(Coroutine c)
        {
            c.lastFrame = frame;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
                WaitForSeconds wait = c.routine.Current as WaitForSeconds;
                // Any yielded value other than WaitForSeconds resumes on the next frame, unlike
                // Unity, where yielding a nested coroutine waits for it to finish and WaitUntil
                // waits for its condition.
                c.resumeAt = wait == null ? 0 : Time.s_Time + wait.seconds;
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
            }
        }

        internal static void Send(GameObject go, string message, object argument)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                if (b.awoken && !b.destroyed) Call(b, message, argument);
        }

        /// <summary>Calls the message by name, private ones too; an exception is logged and play goes on.</summary>
        internal static void Call(MonoBehaviour target, string message, object argument)
        {
            Type type = target.GetType();
            if (!s_Methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                s_Methods[(type, message)] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 1 ? new[] { argument } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private static void UpdateContacts()
        {
            Collider[] colliders = objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components).OfType<Collider>().Where(c => c.enabled).ToArray();
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Unlike Unity physics, contact here means two spheres whose radii overlap,
                    // with no trigger flag or Rigidbody needed, so any two enabled colliders on
                    // active objects qualify.
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                    touching.Add((a, b));
                    if (s_Contacts.Contains((a, b))) continue;
                    Send(a.gameObject, "OnTriggerEnter", b);
                    Send(b.gameObject, "OnTriggerEnter", a);
                }
            }
            // Pairs that stop touching are simply dropped from the set: this loop sends no
            // OnTriggerExit or OnTriggerStay, unlike Unity.
            s_Contacts = touching;
        }
    }

    /// <summary>Instantiate: copies a whole hierarchy, pointing references inside it at the copies.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<object, object> pair in map.ToArray())
                if (pair.Key is Component component) CopyFields(component, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            copy.activeField = source.activeField;
            Engine.Refresh(copy);
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag };
            copy.activeField = false;
            copy.wasActive = false;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1)) map[c] = copy.Attach(c.GetType());
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
                childCopy.activeField = child.gameObject.activeField;
            }
            return copy;
        }

        private static void CopyFields(Component source, Component target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unlike Unity's Instantiate, which copies only serialized fields and leaves
                    // the others at their initial values, this copies private fields too and skips
                    // only NonSerialized and readonly ones.
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly) continue;
                    field.SetValue(target, Map(field.GetValue(source), map));
                }
            }
        }

        private static object Map(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case Array array:
                    Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(Map(array.GetValue(i), map), i);
                    return arrayCopy;
                case IList list when value.GetType().IsGenericType:
                    IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) listCopy.Add(Map(item, map));
                    return listCopy;
                case Events.UnityEventBase unityEvent: return unityEvent.Copy();
                default: return value;
            }
        }
    }
}
