// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform and Space.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object equals null and converts to false, as in Unity.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return (!a || !b) ? (!a && !b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        /// <summary> Carried out at the end of the frame. </summary>
        public static void Destroy(Object obj) { if (obj) Engine.toDestroy.Add(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of the target's tree as persistent, so a child target keeps its whole
            // tree, while Unity only warns for a target that is not a root.
            go.Root.persistent = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be copied here, and any other Object throws
            // InvalidCastException; Unity also clones components.
            GameObject copy = ((GameObject)original).Copy();
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (!Engine.building) Engine.WakeTree(copy);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true, persistent;
        bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal GameObject Root { get { return transform.parent == null ? this : transform.parent.gameObject.Root; } }
        internal bool Live { get { return this && inScene && activeInHierarchy; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (!Engine.building && Live) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => c && type.IsInstanceOfType(c)); }

        public T[] GetComponents<T>() where T : Component { return components.OfType<T>().Where(c => c).ToArray(); }

        /// <summary> Self first, then the active children, depth first. </summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            if (!activeInHierarchy) return null;
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (!found) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public void SetActive(bool value)
        {
            active = value;
            if (!inScene) return;
            if (value && !Engine.building) Engine.WakeTree(this);
            if (!value) Engine.routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        }

        /// <summary> Delivers a named message to this object's behaviours, as an animation event does. </summary>
        public void SendMessage(string methodName, params object[] args) { Engine.Send(this, methodName, args); }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag no object carries gives an empty array here, while Unity throws for a tag that
            // is not defined.
            return Engine.objects.Where(o => o.tag == tag && o.Live).ToArray();
        }

        /// <summary> Copies this object, its children and its components' field values into the scene. </summary>
        internal GameObject Copy()
        {
            GameObject copy = new GameObject(name);
            copy.tag = tag;
            copy.active = active;
            copy.transform.local = transform.local;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            // Component fields are copied shallowly by MemberwiseClone, so a reference to another
            // object in the original tree still points at the original, while Unity points it at
            // the copy.
            foreach (Component c in components.Skip(1)) copy.components.Add(c.CopyFor(copy));
            foreach (Transform child in transform.children)
            {
                Transform t = child.gameObject.Copy().transform;
                t.parentTransform = copy.transform;
                copy.transform.children.Add(t);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } }
        public Collider collider { get { return gameObject.collider; } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }

        internal virtual Component CopyFor(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override Component CopyFor(GameObject owner)
        {
            MonoBehaviour c = (MonoBehaviour)base.CopyFor(owner);
            c.awoken = c.started = false;
            return c;
        }

        /// <summary> Runs the routine at once up to its first yield; the frame resumes it after that. </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Routine r = new Routine { owner = this, body = routine };
            if (r.Step()) Engine.routines.Add(r);
        }

        public void StopAllCoroutines() { Engine.routines.RemoveAll(r => r.owner == this); }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Invocation { target = this, method = methodName, due = Engine.time + time });
        }
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 local;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// A plain field that is never combined with the parent's rotation, so a child does not
        /// turn with its parent as it does in Unity.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary> World position: the parent's position plus the local offset. </summary>
        public Vector3 position
        {
            // Adds offsets only, so the parent's rotation and scale never move a child here,
            // unlike Unity.
            get { return parentTransform == null ? local : parentTransform.position + local; }
            set { local = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary> Setting the parent keeps the world position. </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = world;
            }
        }

        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.World ? translation : rotation * translation; }

        public void Rotate(Vector3 eulerAngles)
        {
            Quaternion turn = Quaternion.identity;
            turn.eulerAngles = eulerAngles;
            rotation = rotation * turn;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }
}
