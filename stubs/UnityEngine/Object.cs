// Engine stand-in (not the engine): objects, components and their tree, with no rendering.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>Clones the original's whole object and points the clone's references into it at the clone's own parts.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original is Component c ? c.gameObject : original as GameObject, parent, map);
            foreach (var clone in map.Values.OfType<Component>())
            {
                for (var t = clone.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(clone);
                        if (v is Object o && map.TryGetValue(o, out var n)) f.SetValue(clone, n);
                        else if (v is UnityEvent e) f.SetValue(clone, e.CloneFor(map));
                        else if (v is Object[] a && a.Any(map.ContainsKey))
                        {
                            a = (Object[])a.Clone();
                            for (int i = 0; i < a.Length; i++) a[i] = map.GetValueOrDefault(a[i], a[i]);
                            f.SetValue(clone, a);
                        }
                    }
                }
            }
            if (Engine.loaded && copy.activeInHierarchy) Engine.Enable(Engine.Live(copy));
            return (T)map[original];
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            // The clone keeps the original's name, where Unity appends (Clone).
            var go = new GameObject(src.name, parent) { active = src.active };
            go.transform.position = src.transform.position;
            go.transform.localScale = src.transform.localScale;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Where(c => c is not Transform))
            {
                var k = c.Clone();
                k.gameObject = go;
                if (k is MonoBehaviour m) m.awoken = m.started = false;
                go.components.Add(k);
                Engine.all.Add(k);
                map[c] = k;
            }
            foreach (var child in src.transform.children) Copy(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>Destroys the object with its children; their coroutines end and OnDestroy runs.</summary>
        public static void Destroy(GameObject obj)
        {
            obj.transform.parent?.children.Remove(obj.transform);
            // Unity destroys at the end of the frame and sends OnDisable to enabled scripts first;
            // here removal and OnDestroy happen at once.
            foreach (var c in obj.GetComponentsInChildren<Component>(true))
            {
                c.destroyed = c.gameObject.destroyed = true;
                Engine.all.Remove(c);
                Engine.routines.RemoveAll(r => r.owner == c);
                if (c is MonoBehaviour m && m.awoken) Engine.Send(m, "OnDestroy");
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public readonly Transform transform;

        public GameObject(string name, Transform parent = null)
        {
            this.name = name;
            // Every object gets a RectTransform, where Unity gives a plain Transform.
            transform = AddComponent<RectTransform>();
            transform.parent = parent;
            parent?.children.Add(transform);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            var was = activeInHierarchy;
            active = value;
            if (!Engine.loaded || was == activeInHierarchy) return;
            if (value) Engine.Enable(Engine.Live(this));
            else foreach (var m in Engine.Live(this)) Engine.Send(m, "OnDisable");
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Engine.all.Add(c);
            if (c is MonoBehaviour && Engine.loaded && activeInHierarchy) Engine.Enable(new List<MonoBehaviour> { (MonoBehaviour)(Component)c });
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            components.OfType<T>().Concat(transform.children.Where(c => includeInactive || c.gameObject.active)
                .SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; internal set; }
        /// <summary>Kept as given: the stand-in has no parent-relative placement.</summary>
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only a direct child's exact name matches; Unity's Find also takes slash-separated paths.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
    }

    public class RectTransform : Transform { }
    public class Camera : Component { }
    public class Sprite : Object { }

    public class Animator : Component
    {
        public string state;
        /// <summary>
        /// Only records the state name; nothing animates.
        /// </summary>
        public void Play(string stateName) => state = stateName;
    }

    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class ContextMenuAttribute : System.Attribute
    {
        public readonly string menuItem;
        public ContextMenuAttribute(string itemName) => menuItem = itemName;
    }
}
