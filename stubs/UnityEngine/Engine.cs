// Stand-in for the Unity player (no engine here), the host's side: scenes built in code, the frame loop
// in Unity's order, messages found by reflection, coroutines, Invoke, Destroy, Instantiate and prefabs.
// Written from GAPS.md and the scripts' calls, not from Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Invocation
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal float time;
        }

        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Scene builders by build index; each adds the scene's objects with their inspector values.
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        static List<Component> building;
        static bool inFrame;
        static int sceneToLoad = -1;
        static double clock, realClock;
        static float fixedTime;

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            building = null;
            inFrame = false;
            sceneToLoad = -1;
            clock = realClock = 0;
            fixedTime = 0f;
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Application.loadedLevel = 0;
            Physics.ResetStatics();
            LayerMask.ResetStatics();
            Input.ResetStatics();
            Screen.ResetStatics();
            RenderSettings.ResetStatics();
            PlayerPrefs.ResetStatics();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.ResetStatics();
            global::ConsoliAds.ResetStatics();
        }

        // The object leaves the scene as a prefab asset: not found, not stepped, no messages.
        public static void Prefab(GameObject go)
        {
            go.isPrefab = true;
        }

        // Applied at the end of the current frame when called inside one, else at once.
        public static void Load(int index)
        {
            if (inFrame)
                sceneToLoad = index;
            else
                LoadNow(index);
        }

        static void LoadNow(int index)
        {
            if (!Scenes.ContainsKey(index))
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded.");
                return;
            }
            // Unloading only marks the old objects destroyed; no OnDisable or OnDestroy is sent,
            // although Unity sends both to a scene's scripts when the scene unloads.
            foreach (GameObject go in Objects())
                foreach (GameObject g in Tree(go))
                    Unregister(g);
            coroutines.RemoveAll(c => c.owner.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
            Application.loadedLevel = index;
            building = new List<Component>();
            try
            {
                Scenes[index]();
            }
            finally
            {
                List<Component> added = building;
                building = null;
                foreach (Component c in added)
                {
                    if (!c.destroyed && c.gameObject.inScene && c.gameObject.activeInHierarchy)
                        Wake(c);
                }
            }
        }

        public static void Run(float seconds)
        {
            // Frames are a fixed 1/60 s rather than real time as in Unity, so Run(1.5f) is exactly
            // 90 calls to Step; the small epsilon stops float error adding a frame.
            int frames = (int)Math.Ceiling(seconds * 60f - 1e-3f);
            for (int i = 0; i < frames; i++)
                Step();
        }

        // One frame in Unity's order.
        public static void Step(float dt = 1f / 60f)
        {
            inFrame = true;
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            realClock += dt;
            Time.realtimeSinceStartup = (float)realClock;
            float frameDelta = dt * Time.timeScale;
            Time.deltaTime = frameDelta;
            clock += frameDelta;
            Time.time = (float)clock;

            foreach (MonoBehaviour mb in All<MonoBehaviour>())
            {
                if (!mb.started && mb.awoken && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            fixedTime += frameDelta;
            // Unlike Unity, there is no Time.maximumDeltaTime cap: a long dt runs every fixed step
            // it owes within this one frame.
            while (fixedTime >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;
            Broadcast("Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.destroyed)
                    co.done = true;
                if (!co.done && (co.waitFor != null ? co.waitFor.done : Time.frameCount >= co.resumeFrame
                    && Time.time >= co.resumeTime && Time.realtimeSinceStartup >= co.resumeRealtime))
                    Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.time > Time.time)
                    continue;
                invokes.Remove(inv);
                if (!inv.owner.destroyed)
                    Call(inv.owner, inv.methodName);
            }
            foreach (Component c in All<Component>())
            {
                if (!c.destroyed && c.gameObject.activeInHierarchy)
                    c.EngineUpdate();
            }
            Broadcast("LateUpdate");
            foreach (Camera cam in All<Camera>())
            {
                if (!cam.isActiveAndEnabled)
                    continue;
                foreach (string message in new[] { "OnPreRender", "OnPostRender" })
                    foreach (MonoBehaviour mb in cam.GetComponents<MonoBehaviour>())
                        if (mb.isActiveAndEnabled)
                            Call(mb, message);
            }
            // Sent once per frame, whereas Unity calls OnGUI once for each GUI event, at least
            // once for layout and once for repaint.
            Broadcast("OnGUI");
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (d.Value > Time.time)
                    continue;
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
            inFrame = false;
            if (sceneToLoad >= 0)
            {
                int index = sceneToLoad;
                sceneToLoad = -1;
                LoadNow(index);
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in All<MonoBehaviour>())
            {
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                    Call(mb, message);
            }
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        static void Unregister(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
            objects.Remove(go);
        }

        // The scene's root and child objects (not prefabs, not destroyed).
        internal static List<GameObject> Objects()
        {
            return objects.FindAll(go => go.inScene);
        }

        internal static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> tree = new List<GameObject> { root };
            for (int i = 0; i < tree.Count; i++)
                foreach (Transform child in tree[i].transform.children)
                    tree.Add(child.gameObject);
            return tree;
        }

        internal static IEnumerable<T> All<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Objects())
                foreach (Component c in go.components)
                    if (c is T t && !c.destroyed)
                        found.Add(t);
            return found;
        }

        // A component was added: it wakes at once, or when the scene builder returns.
        internal static void Added(Component c)
        {
            if (building != null)
                building.Add(c);
            else if (c.gameObject.inScene && c.gameObject.activeInHierarchy)
                Wake(c);
        }

        static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy)
                Call(c, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (building != null || !go.inScene)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (active)
                    Wake(c);
                else
                {
                    if (c.awoken && c is Behaviour b && b.enabled)
                        Call(c, "OnDisable");
                    if (c is MonoBehaviour mb)
                        StopCoroutines(mb, co => true);
                }
            }
        }

        internal static void Send(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                Call(mb, message, arg);
        }

        internal static void Call(Component c, string message, object arg = null)
        {
            MethodInfo m = c is MonoBehaviour ? FindMethod(c.GetType(), message) : null;
            if (m != null)
                Run(c, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }

        static object Run(Component c, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException;
                string trace = (inner.StackTrace ?? "").Split('\n')[0].Trim();
                Debug.LogError(inner.GetType().Name + " in " + c.GetType().Name + "." + m.Name + ": " + inner.Message + " " + trace);
                return null;
            }
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            if (methods.TryGetValue(key, out MethodInfo found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Members))
                    if (m.Name == name && found == null)
                        found = m;
            methods[key] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, object[] args)
        {
            MethodInfo m = FindMethod(owner.GetType(), methodName);
            if (m == null || m.GetParameters().Length != args.Length)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (args.Length == 1 && args[0] is IConvertible && args[0].GetType() != m.GetParameters()[0].ParameterType)
                args[0] = Convert.ChangeType(args[0], m.GetParameters()[0].ParameterType);
            return StartCoroutine(owner, Run(owner, m, args) as IEnumerator, methodName);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        // Runs the coroutine to its next yield and notes what it waits for.
        static void Advance(Coroutine co)
        {
            co.waitFor = null;
            co.resumeTime = co.resumeRealtime = float.MinValue;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.GetType().Name + " in coroutine " + co.methodName + " of " + co.owner.GetType().Name + ": " + e.Message);
                    co.done = true;
                    break;
                }
                if (co.done)
                    break;
                if (!more)
                {
                    co.stack.Pop();
                    co.done = co.stack.Count == 0;
                    continue;
                }
                object current = top.Current;
                co.resumeFrame = Time.frameCount + 1;
                if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                // Any other yielded value resumes after the next frame's Update. That includes
                // WaitForFixedUpdate and WaitForEndOfFrame, which Unity resumes after the fixed
                // step and after rendering.
                if (current is Coroutine other)
                    co.waitFor = other;
                else if (current is WaitForSeconds wait)
                    co.resumeTime = Time.time + wait.seconds;
                else if (current is WaitForSecondsRealtime realtime)
                    co.resumeRealtime = Time.realtimeSinceStartup + realtime.seconds;
                break;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == owner && which(co))
                    co.done = true;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float time)
        {
            invokes.Add(new Invocation { owner = owner, methodName = methodName, time = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            invokes.RemoveAll(i => i.owner == owner && i.methodName == methodName);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            // Destroying a Transform is silently ignored here; Unity also refuses it, but logs an
            // error.
            if (obj.destroyed || obj is Transform)
                return;
            if (obj is Component c)
            {
                // No OnDestroy is sent to a destroyed component or object, unlike Unity, which
                // sends it just before removal.
                Disable(c);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject root = (GameObject)obj;
            List<GameObject> tree = Tree(root);
            foreach (GameObject go in tree)
                foreach (Component part in go.components.ToArray())
                    Disable(part);
            foreach (GameObject go in tree)
                Unregister(go);
            if (root.transform.parent != null)
                root.transform.parent.children.Remove(root.transform);
        }

        static void Disable(Component c)
        {
            if (c.awoken && c is Behaviour b && b.enabled && c.gameObject.inScene && c.gameObject.activeInHierarchy)
                Call(c, "OnDisable");
        }

        // Unity's serializer: null public and [SerializeField] fields get their defaults.
        internal static void ApplyDefaults(object target, int depth = 0)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Members))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly
                        || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(target) != null)
                        continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string))
                        f.SetValue(target, "");
                    else if (ft.IsArray)
                        f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(target, Activator.CreateInstance(ft));
                    else if (IsSerializedClass(ft) && !ft.IsAbstract && depth < 7)
                    {
                        object value = Activator.CreateInstance(ft, true);
                        ApplyDefaults(value, depth + 1);
                        f.SetValue(target, value);
                    }
                }
            }
        }

        static bool IsSerializedClass(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && !(t.Namespace ?? "").StartsWith("System")
                && (t.IsDefined(typeof(SerializableAttribute), false) || typeof(Events.UnityEvent).IsAssignableFrom(t));
        }

        // A deep copy of the object's tree; references into the tree point at the copy.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> made = new List<Component>();
            GameObject copy = CopyTree(source, null, map, made);
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                    for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(Members))
                            f.SetValue(pair.Value, CopyValue(f.GetValue(from), map));
            }
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            foreach (Component c in made)
                Added(c);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, GameObject parent, Dictionary<object, object> map, List<Component> made)
        {
            GameObject go = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.active = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null)
                go.transform.parent = parent.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
                made.Add(n);
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, go, map, made);
            return go;
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value is Delegate || value.GetType().IsValueType)
                return value;
            if (value is Object o)
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = value.GetType();
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value is IDictionary dictionary)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dictionary)
                    copy[e.Key] = CopyValue(e.Value, map);
                return copy;
            }
            if (IsSerializedClass(t))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                for (Type bt = t; bt != null; bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(Members))
                        f.SetValue(copy, CopyValue(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }
}
