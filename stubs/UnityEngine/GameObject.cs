// Stand-in for Unity's GameObject (no engine here): components, activation, tags and lookups.
// Written from the scripts' calls, not from Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        internal bool active = true;

        /// <summary>
        /// Any string is accepted here, while Unity throws when a tag that is not defined in its
        /// tag list is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Register(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        // Outside a prefab and not destroyed.
        internal bool inScene
        {
            get { return !destroyed && !isPrefab && (transform.parent == null || transform.parent.gameObject.inScene); }
        }

        public void SetActive(bool value)
        {
            if (value == active)
                return;
            List<GameObject> tree = Engine.Tree(this);
            bool[] before = tree.ConvertAll(go => go.activeInHierarchy).ToArray();
            active = value;
            for (int i = 0; i < tree.Count; i++)
            {
                if (tree[i].activeInHierarchy != before[i])
                    Engine.ActiveChanged(tree[i], value);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)System.Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            Engine.ApplyDefaults(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                    return t;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                    found.Add(t);
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.Tree(this))
            {
                if (go.activeInHierarchy)
                    found.AddRange(go.GetComponents<T>());
            }
            return found.ToArray();
        }

        /// <summary>
        /// Inactive objects are searched too, while Unity by default returns only components on
        /// active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default(T);
        }

        /// <summary>
        /// A tag that is not defined just gives false here, while Unity reports an error for it.
        /// </summary>
        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public void SendMessage(string methodName)
        {
            Engine.Send(this, methodName, null);
        }

        // Active objects only; "a/b" walks a path of children.
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject go in Engine.Objects())
            {
                if (go.name != path[0] || !go.activeInHierarchy)
                    continue;
                Transform t = go.transform;
                for (int i = 1; i < path.Length && t != null; i++)
                    t = t.Find(path[i]);
                if (t != null && t.gameObject.activeInHierarchy)
                    return t.gameObject;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null here, while Unity throws a UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.Objects())
            {
                if (go.tag == tag && go.activeInHierarchy)
                    return go;
            }
            return null;
        }
    }
}
