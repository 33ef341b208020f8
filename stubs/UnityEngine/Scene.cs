// Stand-in for the Unity engine (UnityEngine): scene objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string mName;
        internal bool destroyed;

        public virtual string name { get => mName; set => mName = value; }

        /// <summary>True when the object exists and has not been destroyed.</summary>
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        /// <summary>Destroys at once: a GameObject leaves the scene, a component leaves its object.</summary>
        public static void DestroyObject(Object obj)
        {
            // Unity defers destruction to the end of the frame and logs an error for a Transform;
            // here a Transform is skipped without a word, and anything else is gone before the
            // call returns.
            if (obj is GameObject go) go.Destroy();
            else if (obj is Component c && !(c is Transform) && !c.destroyed && c.gameObject != null)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                (c as Behaviour)?.Sync();
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly RectTransform mTransform;
        bool mActive = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, whereas in Unity a plain GameObject has a
            // Transform and only UI objects carry a RectTransform.
            mTransform = new RectTransform { gameObject = this };
            Engine.roots.Add(this);
        }

        public Transform transform => mTransform;
        public GameObject gameObject => this;
        public bool activeSelf => mActive;
        public bool activeInHierarchy => !destroyed && mActive && (mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (mActive == value) return;
            mActive = value;
            SyncTree();
        }

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return mTransform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            InitSerializedCollections(c);
            (c as Behaviour)?.Sync();
            return c;
        }

        public T GetComponent<T>()
        {
            if (mTransform is T t) return t;
            foreach (Component c in components)
                if (c is T found) return found;
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in mTransform.children)
            {
                if (!child.gameObject.activeSelf) continue;
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>An active object by name, or by path "a/b/c" ("/a/b" when a must be a root).</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool rooted = name.StartsWith("/");
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                int i = parts.Length - 2;
                for (; i >= (rooted ? 1 : 0); i--)
                {
                    t = t.parent;
                    if (t == null || t.name != parts[i]) break;
                }
                if (i < (rooted ? 1 : 0) && (!rooted || t.parent == null)) return go;
            }
            return null;
        }

        internal void SyncTree()
        {
            var list = new List<Behaviour>();
            CollectBehaviours(list, false);
            foreach (Behaviour b in list) b.Sync();
        }

        internal void CollectBehaviours(List<Behaviour> list, bool activeOnly)
        {
            if (activeOnly && !activeInHierarchy) return;
            foreach (Component c in components)
                if (c is Behaviour b) list.Add(b);
            foreach (Transform child in mTransform.children.ToArray())
                child.gameObject.CollectBehaviours(list, activeOnly);
        }

        internal void Destroy()
        {
            if (destroyed) return;
            var behaviours = new List<Behaviour>();
            CollectBehaviours(behaviours, false);
            mTransform.Detach();
            MarkDestroyed();
            foreach (Behaviour b in behaviours) b.Sync();
        }

        void MarkDestroyed()
        {
            destroyed = true;
            mTransform.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            foreach (Transform child in mTransform.children) child.gameObject.MarkDestroyed();
        }

        /// <summary>Serialized List/array fields get empty instances instead of null, as Unity's serializer does.</summary>
        static void InitSerializedCollections(Component c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    Type ft = f.FieldType;
                    if (f.GetValue(c) != null) continue;
                    if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;
        internal bool awoken, live, started;

        public bool enabled
        {
            get => mEnabled;
            set { mEnabled = value; Sync(); }
        }

        internal bool isLive => !destroyed && mEnabled && gameObject.activeInHierarchy;

        /// <summary>Sends Awake once the object is active, OnEnable/OnDisable when liveness changes, OnDestroy once when destroyed after Awake.</summary>
        internal void Sync()
        {
            if (!destroyed && !awoken && gameObject.activeInHierarchy)
            {
                awoken = true;
                Engine.Send(this, "Awake");
            }
            bool now = isLive;
            if (now != live)
            {
                live = now;
                Engine.Send(this, now ? "OnEnable" : "OnDisable");
            }
            if (destroyed && awoken)
            {
                awoken = false;
                Engine.Send(this, "OnDestroy");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(System.Collections.IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform mParent;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get => mParent;
            set => SetParent(value, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (destroyed) return;
            Vector3 p = position;
            Quaternion r = rotation;
            Detach();
            mParent = parent;
            if (parent == null) Engine.roots.Add(gameObject);
            else parent.children.Add(this);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
            gameObject.SyncTree();
        }

        internal void Detach()
        {
            if (mParent == null) Engine.roots.Remove(gameObject);
            else mParent.children.Remove(this);
            mParent = null;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>A direct child by name, inactive included; "a/b" walks down a path.</summary>
        public Transform FindChild(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 position
        {
            get => mParent == null ? localPosition : mParent.position + mParent.rotation * localPosition;
            set => localPosition = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * (value - mParent.position);
        }

        public Quaternion rotation
        {
            get => mParent == null ? localRotation : mParent.rotation * localRotation;
            set => localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value;
        }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * p;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            // Anchors are not modelled, so this is just localPosition, whereas Unity measures
            // anchoredPosition from the anchor reference point.
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>
        /// The rect depends only on sizeDelta and pivot here; in Unity it also grows with the
        /// distance between the anchors.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        /// <summary>0 bottom-left, 1 top-left, 2 top-right, 3 bottom-right, in world space.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y));
            fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height));
            fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height));
            fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y));
        }
    }

    public class Camera : Component { }

    public class Texture : Object { }

    public class RenderTexture : Texture { }

    public enum TextureFormat { RGB24, RGBA32, ARGB32 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
        public int width { get; }
        public int height { get; }
        /// <summary>
        /// Both bodies are empty: no pixels are read and nothing is uploaded, unlike Unity's
        /// ReadPixels and Apply.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot is dropped here, while a Unity sprite keeps it.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public static class Resources
    {
        /// <summary>Every scene object (or component) of the type, inactive ones included, as an array of that type.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            // Only objects reachable from the scene are searched here, whereas Unity's version
            // also returns loaded assets and hidden objects.
            var found = new List<Object>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (type.IsInstanceOfType(go)) found.Add(go);
                if (type.IsInstanceOfType(go.transform)) found.Add(go.transform);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            var result = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(result);
            return result;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>In the stand-in world units are screen pixels.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => new Vector2(worldPoint.x, worldPoint.y);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>As in Unity, the load happens at the start of the next frame: the scene is destroyed and its registered build runs again.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene();
    }
}
