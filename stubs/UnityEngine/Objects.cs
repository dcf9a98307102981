// Stand-in for the Unity engine: objects, the GameObject tree, components and behaviours.
// Only the members that the game's scripts (and the example's scene) call; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object tests false and equals null.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? (object)a == (object)b : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => (object)this == o;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o) => Player.destroyQueue.Add(o);

        /// <summary>
        /// Unlike Unity, this copies only the original's own non-Transform components, shallowly,
        /// and no child objects, and it ignores the rotation argument.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.transform.position = position;
            foreach (Component c in original.components)
                if (!(c is Transform))
                    clone.Attach(c.Copy());
            Player.Wake(clone);
            return clone;
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Player.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Player.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelf)
                return;
            activeSelf = value;
            if (value)
                Player.Wake(this);
            else
                Player.StopCoroutines();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        /// <summary>
        /// Unlike Unity, adding a component to an active object in a running scene does not call
        /// its Awake here. Components wake only through Player.Load, SetActive(true) or
        /// Instantiate.
        /// </summary>
        public Component AddComponent(Type type) => Attach((Component)Activator.CreateInstance(type));

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> ret = new List<T>();
            Collect(transform, includeInactive, ret);
            return ret.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> ret)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
                return;
            ret.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children)
                Collect(child, includeInactive, ret);
        }

        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform itsParent;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// The world position here is just the sum of the local positions up the parent chain,
        /// whereas Unity also applies each parent's rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get => itsParent is null ? localPosition : itsParent.position + localPosition;
            set => localPosition = itsParent is null ? value : value - itsParent.position;
        }

        // Setting the parent keeps the world position, as in Unity.
        public Transform parent
        {
            get => itsParent;
            set
            {
                Vector3 world = position;
                itsParent?.children.Remove(this);
                itsParent = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        // Finds a child by name or path ("A/B"), inactive ones too.
        public Transform Find(string path)
        {
            Transform ret = this;
            foreach (string part in path.Split('/'))
                if ((ret = ret.children.FirstOrDefault(c => c.name == part)) is null)
                    return null;
            return ret;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so changing it calls no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public static void print(object message) => Console.WriteLine(message);

        // By name: the method is looked up on the component's own type, private ones too.
        public void StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));

        // Runs the body up to its first yield at once; does nothing on an inactive object.
        public void StartCoroutine(IEnumerator routine)
        {
            if (gameObject.activeInHierarchy)
                Player.Step(new Player.Routine { owner = this, body = routine });
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
