// Stand-in for Unity's engine: objects, components, game objects and transforms, with Unity's null
// rule (a destroyed Object compares equal to null and converts to false), Destroy, Instantiate and
// the Find calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661 // == follows Unity's null rule; Equals stays reference equality.

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private static readonly Dictionary<Object, float> dueDestroys = new();

        public string name { get; set; }

        private static bool Alive(Object o) => o is not null && !o.destroyed;

        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => Alive(o);

        /// <summary>
        /// The object goes at the end of the frame once t seconds of game time have run. A second
        /// call keeps the earlier time.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (!obj) return;
            float due = Time.time + t;
            dueDestroys[obj] = dueDestroys.TryGetValue(obj, out float d) ? Math.Min(d, due) : due;
        }

        internal static void DestroyDue()
        {
            foreach (var (obj, due) in dueDestroys.ToList())
            {
                if (due <= Time.time || obj.destroyed)
                {
                    dueDestroys.Remove(obj);
                    DestroyNow(obj);
                }
            }
        }

        internal static void ClearDestroys() => dueDestroys.Clear();

        /// <summary>
        /// A GameObject goes with its children and components; each script gets OnDestroy once.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                Host.objects.Remove(go);
            }
            else if (obj is MonoBehaviour script)
            {
                // Only OnDestroy is sent here. Unity first sends OnDisable to an enabled script on
                // an active object.
                Host.Send(script, "OnDestroy");
            }
            obj.destroyed = true;
        }

        public static GameObject Instantiate(GameObject original) =>
            Instantiate(original, original.transform.position, original.transform.rotation);

        /// <summary>
        /// Clones the object and its components with their field values; fields that point at the
        /// original or its components point at the clone's, and each material is copied. Children
        /// are not cloned.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            // Only the root is cloned here, unlike Unity, which clones the whole hierarchy,
            // children included.
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            clone.SetActive(original.activeSelf);
            clone.transform.localScale = original.transform.localScale;
            clone.transform.SetParent(parent);
            clone.transform.position = position;
            clone.transform.rotation = rotation;

            var map = new Dictionary<Object, Object> { [original] = clone, [original.transform] = clone.transform };
            var copies = original.components.Where(c => !(c is Transform) && !c.destroyed)
                .Select(c => (c, copy: clone.Add(c.GetType()))).ToList();
            foreach (var (c, copy) in copies) map[c] = copy;
            foreach (var (c, copy) in copies)
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    // Every instance field is copied, private ones too. Unity copies only
                    // serialized fields and leaves the rest at their defaults.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(copy, Copy(f.GetValue(c), map));
                    }
                }
            }
            return clone;
        }

        private static object Copy(object value, Dictionary<Object, Object> map) =>
            value is Object o && map.TryGetValue(o, out Object mapped) ? mapped
            : value is Material m ? new Material(m)
            : value is Array a ? a.Clone()
            : value is ICollection ? Activator.CreateInstance(value.GetType(), value)
            : value;

        public static T FindObjectOfType<T>() where T : Object =>
            Host.Components<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool started;

        public GameObject gameObject => owner;

        public Transform transform => owner.transform;

        public T GetComponent<T>() => owner.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Host.Resume(this, routine);

        public static void print(object message) => Console.WriteLine(message);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
            Host.objects.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf { get; private set; } = true;

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here. Unity also sends OnEnable or OnDisable to the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        internal Component Add(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Host.Live().FirstOrDefault(g => g.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => Host.Live().FirstOrDefault(g => g.tag == tag);
    }

    /// <summary>
    /// A child's world position is parent.position + parent.lossyScale * localPosition per axis.
    /// Rotation is not passed to children.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new();
        private Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        /// <summary>
        /// Keeps the world position, as Unity does.
        /// </summary>
        public void SetParent(Transform p)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            position = world;
        }

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + Scale(parentTransform.lossyScale, localPosition);
            set
            {
                if (parentTransform is null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 s = parentTransform.lossyScale, d = value - parentTransform.position;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, s.z == 0 ? d.z : d.z / s.z);
            }
        }

        public Vector3 lossyScale => parentTransform is null ? localScale : Scale(parentTransform.lossyScale, localScale);

        private static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }
}
