// Stand-in for Unity's engine: objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void Destroy(Object obj)
        {
            // Only a GameObject can be destroyed in this stub: passing a component throws an
            // InvalidCastException here, unlike Unity, which removes just that component.
            var go = (GameObject)obj;
            go.destroyed = true;
            Engine.destroying.Add(go);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, null, map);
            foreach (var pair in map)
            {
                for (var type = pair.Value.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(pair.Value);
                        if (value is Object o && map.TryGetValue(o, out var inCopy))
                            field.SetValue(pair.Value, inCopy);
                        else if (value is Events.UnityEventBase e)
                            field.SetValue(pair.Value, e.Copy());
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            // The clone is always active in this stub, unlike Unity, which keeps the original's
            // active state.
            copy.active = true;
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name, null) { tag = original.tag, active = original.active };
            map[original] = go;
            foreach (var component in original.components)
            {
                // Components are cloned shallowly in this stub, so list and array fields stay
                // shared with the original, unlike Unity, which copies serialized fields; only
                // references into the copied tree and UnityEvents are replaced.
                var c = (Component)component.MemberwiseClone();
                c.gameObject = go;
                go.components.Add(c);
                map[component] = c;
            }
            go.transform.parent = parent;
            go.transform.children = new List<Transform>();
            parent?.children.Add(go.transform);
            foreach (var child in original.transform.children)
                Copy(child.gameObject, go.transform, map);
            return go;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, destroyed, kept;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, new RectTransform()) { }

        internal GameObject(string name, RectTransform transform)
        {
            this.name = name;
            if (transform != null)
            {
                transform.gameObject = this;
                components.Add(transform);
            }
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) { active = value; }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t)
                    return t;
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.Find(o => o.name == name && !o.destroyed && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }

        public void StopAllCoroutines()
        {
            foreach (var r in Engine.routines)
                if (r.owner == this)
                    r.done = true;
        }

        // Start, Update and the trigger messages are found by name, whatever their access, as Unity does
        internal void Send(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();
        Vector3 local;  // position relative to the parent
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // World position here is the sum of the parents' offsets, while Unity also applies the
            // parents' rotation and scale.
            get => parent == null ? local : parent.position + local;
            set => local = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string name) => children.Find(c => c.gameObject.name == name);

        public void SetParent(Transform p)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = world;
        }

        public void Translate(Vector3 translation) { position += translation; }
        public void Rotate(Vector3 eulers) { rotation.eulerAngles += eulers; }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 offsetMin, offsetMax;
        public Rect rect => new Rect { width = sizeDelta.x, height = sizeDelta.y };
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
