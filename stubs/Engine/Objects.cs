// Stand-in for the Unity engine's object model: UnityEngine.Object (with Unity's null for destroyed
// objects), GameObject, Component, Transform and RectTransform, Behaviour and MonoBehaviour.
// Messages, Invoke and coroutines are run by the frame loop in Runtime.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal bool doomed; // Destroy was called; it goes at the end of the frame and gets no more messages
        private string objectName = "";
        private static int nextId;
        private readonly int id = ++nextId;

        public virtual string name { get => objectName; set => objectName = value; }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => id;
        public override string ToString() => name;

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) Runtime.Destroy(obj, t);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // This marks the root of whatever hierarchy the object is in. Unity's
            // DontDestroyOnLoad applies only to root objects or components on them and does not
            // mark a child's root.
            if (go is not null) go.transform.root.gameObject.keep = true;
        }
        public static T Instantiate<T>(T original) where T : Object => (T)Runtime.Clone(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Runtime.Clone(original, null, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Runtime.Clone(original, Tuple.Create(position, rotation), null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Runtime.Clone(original, Tuple.Create(position, rotation), parent);
        public static Object FindObjectOfType(Type type) => Runtime.SceneComponents().FirstOrDefault(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool keep;          // DontDestroyOnLoad
        internal bool isPrefab;      // an asset: no messages, not in the scene
        internal bool placeholder;   // a blank stand-in for a reference a scene would hold
        internal GameObject owner;   // a placeholder dies with the object whose field it fills
        private string tagName = "Untagged";
        private readonly Transform t;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isPrefab = Runtime.buildingPrefab > 0;
            // Every object here gets a RectTransform, so `transform is RectTransform` is always
            // true. In Unity a plain GameObject gets a Transform.
            t = new RectTransform();
            t.go = this;
            this.components.Add(t);
            Runtime.Register(this);
            foreach (Type c in components) AddComponent(c);
        }

        public Transform transform => t;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted here, whereas Unity throws when a tag is set that has not been
        /// defined in the project.
        /// </summary>
        public string tag { get => tagName; set => tagName = value; }
        public int layer { get; set; }
        public bool activeSelf => activeSelfFlag;
        /// <summary>Active, and so is its parent; a placeholder filling a field counts its owner as its parent.</summary>
        public bool activeInHierarchy => !destroyed && activeSelfFlag
            && (t.parent is not null ? t.parent.gameObject.activeInHierarchy : !placeholder || owner is null || owner.activeInHierarchy);
        public bool CompareTag(string tag) => tagName == tag;

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (!was && activeInHierarchy) Runtime.Activated(this);
            else if (was && !activeInHierarchy) Runtime.Deactivated(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return t;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Runtime.Added(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // A placeholder gets a missing engine component created on request, unlike Unity,
            // whose GetComponent never adds a component.
            if (placeholder && Runtime.IsEngineType(type) && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                return AddComponent(type);
            return null;
        }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(t, found, includeInactive);
            return found.ToArray();
        }
        static void Collect<T>(Transform tr, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !tr.gameObject.activeInHierarchy) return;
            found.AddRange(tr.gameObject.GetComponents<T>());
            foreach (Transform child in tr.children.ToList()) Collect(child, found, includeInactive);
        }

        /// <summary>
        /// The whole string is compared with each object's name. Unity's GameObject.Find also reads
        /// a name that contains '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Runtime.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// An unknown tag gives an empty array in this stub, unlike Unity, which throws a
        /// UnityException for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
            => Runtime.SceneObjects().Where(g => g.tagName == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public bool CompareTag(string tag) => go.CompareTag(tag);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    /// <summary>The transform tree. World position is the parent's plus the local one; rotation composes.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 local;
        private Quaternion localRot = Quaternion.identity;

        public Vector3 localPosition { get => local; set => local = value; }
        public Vector3 position
        {
            // The parent's rotation and scale are not applied here. In Unity the world position is
            // the local one transformed by the whole parent chain.
            get => parentT is null ? local : parentT.position + local;
            set => local = parentT is null ? value : value - parentT.position;
        }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Quaternion rotation
        {
            get => parentT is null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public void Rotate(Vector3 euler) => localRot = localRot * Quaternion.Euler(euler);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

        public Transform parent { get => parentT; set => SetParent(value); }
        public Transform root => parentT is null ? this : parentT.root;
        public int childCount
        {
            get { children.RemoveAll(c => c.destroyed); return children.Count; }
        }
        public Transform GetChild(int index)
        {
            children.RemoveAll(c => c.destroyed);
            // A placeholder keeps adding blank children until the index exists, whereas Unity's
            // GetChild never creates a child.
            while (gameObject.placeholder && children.Count <= index)
                Runtime.Placeholder("Child " + children.Count, typeof(GameObject), gameObject.owner ?? gameObject).transform.SetParent(this, false);
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }
        public Transform Find(string n)
        {
            Transform at = this;
            foreach (string part in n.Split('/'))
            {
                at = at.children.FirstOrDefault(c => !c.destroyed && c.name == part);
                if (at == null) return null;
            }
            return at;
        }
        public int GetSiblingIndex() => parentT is null ? 0 : parentT.children.IndexOf(this);
        public void SetAsFirstSibling() { if (parentT is not null) { parentT.children.RemoveAll(c => ReferenceEquals(c, this)); parentT.children.Insert(0, this); } }
        public void SetAsLastSibling() { if (parentT is not null) { parentT.children.RemoveAll(c => ReferenceEquals(c, this)); parentT.children.Add(this); } }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            Quaternion worldRot = rotation;
            bool was = gameObject.activeInHierarchy;
            parentT?.children.RemoveAll(c => ReferenceEquals(c, this));
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays) { position = world; rotation = worldRot; }
            if (!was && gameObject.activeInHierarchy) Runtime.Activated(gameObject);
            else if (was && !gameObject.activeInHierarchy) Runtime.Deactivated(gameObject);
        }
        public IEnumerator GetEnumerator() => children.Where(c => !c.destroyed).ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Here the anchored position is just the local x and y, while in Unity it also depends on
        /// the anchors and pivot.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector2 sizeDelta { get; set; }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject.activeInHierarchy && !gameObject.isPrefab) Runtime.EnabledChanged(this, value);
            }
        }
        public bool isActiveAndEnabled => isEnabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Runtime.Invoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Runtime.Invoke(this, methodName, time, repeatRate);
        public bool IsInvoking(string methodName) => Runtime.IsInvoking(this, methodName);
        public void CancelInvoke(string methodName) => Runtime.CancelInvoke(this, methodName);
        public void CancelInvoke() => Runtime.CancelInvoke(this, null);
        public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Runtime.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            var routine = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
            return Runtime.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(Coroutine routine) => Runtime.StopCoroutine(this, routine, null);
        public void StopCoroutine(string methodName) => Runtime.StopCoroutine(this, null, methodName);
        public void StopAllCoroutines() => Runtime.StopCoroutine(this, null, null);
        public static void print(object message) => Debug.Log(message);
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
