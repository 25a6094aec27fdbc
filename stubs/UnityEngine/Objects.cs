// Stand-in for the Unity engine (not rebuilt): objects, components and the transform hierarchy.
// A destroyed object compares equal to null, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextID;

        readonly int m_InstanceID = ++s_NextID;
        string m_Name;
        internal bool m_Destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public int GetInstanceID()
        {
            return m_InstanceID;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.m_Destroyed;
            bool bNull = (object)b == null || b.m_Destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return m_InstanceID;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : original as GameObject;
            GameObject clone = Prefab.Clone(source, parent);
            if (component == null)
            {
                return clone as T;
            }
            return clone.GetComponent(original.GetType()) as T;
        }

        public static void Destroy(Object obj)
        {
            // Both branches destroy at once, while Unity waits until after the current frame's
            // update loop. Neither branch sends OnDisable, which Unity sends to enabled scripts
            // first. On a component, OnDestroy is sent even to a script that never woke, unlike
            // Unity.
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.DestroyNow();
            }
            else if (obj != null)
            {
                Scene.Send(obj, "OnDestroy");
                obj.m_Destroyed = true;
                ((Component)obj).gameObject.m_Components.Remove((Component)obj);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in Scene.s_Components)
            {
                // Unity's FindObjectOfType skips objects that are inactive in the hierarchy; this
                // loop also returns components on inactive objects.
                if (!c.m_Destroyed && c is T)
                {
                    return c as T;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_InScene;
        bool m_ActiveSelf = true;

        public int layer;

        public GameObject() : this(null)
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name ?? "New Game Object";
            m_InScene = Scene.s_AssetDepth == 0;
            transform = rect ? new RectTransform() : new Transform();
            Attach(transform);
        }

        public Transform transform { get; private set; }

        internal void MakeSceneObject()
        {
            m_InScene = true;
        }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            // Deactivating only clears the flag. Unlike Unity, no OnDisable is sent to the scripts
            // of this object or of its children.
            m_ActiveSelf = value;
            if (value && activeInHierarchy)
            {
                Scene.Activate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return AddComponent(typeof(T)) as T;
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            return component;
        }

        void Attach(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
            if (m_InScene)
            {
                Scene.Register(component);
            }
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.m_ActiveSelf)
            {
                return;
            }
            list.AddRange(go.GetComponents<T>());
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Collect(go.transform.GetChild(i).gameObject, includeInactive, list);
            }
        }

        internal void DestroyNow()
        {
            if (m_Destroyed)
            {
                return;
            }
            while (transform.childCount > 0)
            {
                transform.GetChild(transform.childCount - 1).gameObject.DestroyNow();
            }
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour && ((MonoBehaviour)c).m_Awoken)
                {
                    Scene.Send(c, "OnDestroy");
                }
                c.m_Destroyed = true;
            }
            transform.Detach();
            m_Destroyed = true;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }

        public Transform transform { get { return m_GameObject.transform; } }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            // Setting enabled only stores the value. Unity also sends OnEnable or OnDisable when
            // the object is active, so a script that is enabled here after it woke gets no
            // OnEnable.
            set { m_Enabled = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
    }

    public class Transform : Component
    {
        readonly List<Transform> m_Children = new List<Transform>();
        Transform m_Parent;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        /// <summary>
        /// The child at a path of names or indices, e.g. "List/2/Button".
        /// </summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                int index;
                foreach (Transform child in current.m_Children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                // Unity's Transform.Find matches names only; this stub also takes a part as a
                // child index when no child has that name.
                if (next == null && int.TryParse(part, out index) && index >= 0 && index < current.childCount)
                {
                    next = current.m_Children[index];
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        internal void Detach()
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
                m_Parent = null;
            }
        }

        public void DetachChildren()
        {
            foreach (Transform child in m_Children.ToArray())
            {
                child.SetParent(null);
            }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 position = this.position;
            Quaternion rotation = this.rotation;
            Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            Detach();
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
            }
            if (worldPositionStays)
            {
                this.position = position;
                this.rotation = rotation;
                Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
            }
            if (!wasActive && gameObject.activeInHierarchy && gameObject.m_InScene)
            {
                Scene.Activate(gameObject);
            }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent == null ? value : m_Parent.rotation.inverse * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = rotation.inverse * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, scale.z == 0 ? local.z : local.z / scale.z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public float aspect { get { return Screen.width * 1.0f / Screen.height; } }
    }

    /// <summary>
    /// Art is not rebuilt: a sprite is a blank placeholder, one unit square, named after its asset.
    /// </summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }

        public Bounds bounds { get { return new Bounds { size = Vector3.one }; } }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>
    /// Effects are not rendered; the system only counts the bursts it holds.
    /// </summary>
    public class ParticleSystem : Component
    {
        public int burstCount;

        public void Play()
        {
            burstCount++;
        }

        public void Clear()
        {
            burstCount = 0;
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes;
    }
}
