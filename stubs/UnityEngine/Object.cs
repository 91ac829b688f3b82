// Stand-in for Unity's scene objects (Object, GameObject, Component, Transform, RectTransform, Instantiate/Destroy): plain working replacement, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        internal string m_Name = "";

        public string name
        {
            get { return this is Component c ? c.m_GameObject.m_Name : m_Name; }
            set { if (this is Component c) c.m_GameObject.m_Name = value; else m_Name = value; }
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.m_Destroyed;
            bool yNull = (object)y == null || y.m_Destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // The game clones only GameObjects.
        public static T Instantiate<T>(T original) where T : Object
        {
            // Unity also accepts a component: it clones that component's whole object and returns
            // the copy of the component. This stub throws for anything but a GameObject.
            if (!(original is GameObject go)) throw new ArgumentException("Instantiate: the original is not a GameObject");
            return (T)CloneTree(go)[go];
        }

        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            Engine.s_ToDestroy.Add(obj);
        }

        // Instantiate: new objects and components first, then the serialised fields with references remapped, then the life cycle.
        static Dictionary<object, Object> CloneTree(GameObject original)
        {
            var map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneObjects(original, null, map);
            foreach (KeyValuePair<object, Object> pair in map)
            {
                if (!(pair.Key is Component)) continue;
                foreach (FieldInfo f in Serialized.Fields(pair.Key.GetType()))
                    f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
            }
            root.m_Name = original.m_Name + "(Clone)";
            root.transform.m_LocalPosition = original.transform.position;
            root.transform.m_LocalEuler = original.transform.eulerAngles;
            Engine.Refresh(root);
            return map;
        }

        static GameObject CloneObjects(GameObject original, Transform parent, Dictionary<object, Object> map)
        {
            var go = new GameObject(original.m_Name);
            go.m_ActiveSelf = original.m_ActiveSelf;
            if (parent != null)
            {
                Engine.s_Roots.Remove(go.transform);
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
            }
            map[original] = go;
            map[original.transform] = go.transform;
            foreach (Component c in original.m_Components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in original.transform.m_Children) CloneObjects(child.gameObject, go.transform, map);
            return go;
        }

        static object CopyValue(object value, Dictionary<object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o)
            {
                Object copy;
                return map.TryGetValue(o, out copy) ? copy : o;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string) return value;
            if (value is Array array)
            {
                Array result = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(CopyValue(array.GetValue(i), map), i);
                return result;
            }
            if (value is IList list)
            {
                var result = (IList)Activator.CreateInstance(t);
                foreach (object item in list) result.Add(CopyValue(item, map));
                return result;
            }
            object obj = Serialized.Create(t);
            foreach (FieldInfo f in Serialized.Fields(t)) f.SetValue(obj, CopyValue(f.GetValue(value), map));
            return obj;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;

        public GameObject(string name, params Type[] components)
        {
            m_Name = name;
            // In Unity a new object gets a plain Transform, and it gets a RectTransform only when
            // one is asked for in the component list. Here every object gets a RectTransform, so a
            // cast to RectTransform succeeds where Unity's would fail.
            var t = new RectTransform();
            t.m_GameObject = this;
            m_Components.Add(t);
            Engine.s_Roots.Add(t);
            foreach (Type type in components) AddComponent(type);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)m_Components[0]; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get { Transform p = transform.m_Parent; return m_ActiveSelf && (p == null || p.gameObject.activeInHierarchy); }
        }

        // In the scene (not a registered prefab asset), not destroyed, and active in hierarchy.
        internal bool IsLive
        {
            get
            {
                Transform t = transform;
                while (t.m_Parent != null) t = t.m_Parent;
                return !t.gameObject.m_IsAsset && !m_Destroyed && activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Required) == null) AddComponent(r.m_Required);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour b) Engine.RefreshBehaviour(b);
            return c;
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour b) Engine.s_Behaviours.Add(b);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T found) return found;
            return default(T);
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        // The first active scene object of that name.
        public static GameObject Find(string name)
        {
            // Unity also takes a slash-separated path such as "Parent/Child". Here the whole
            // string must equal a single object's name, so a path finds nothing unless some
            // object's name contains the slash.
            foreach (Transform root in Engine.s_Roots)
            {
                GameObject found = FindActive(root, name);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindActive(Transform t, string name)
        {
            if (!t.gameObject.m_ActiveSelf) return null;
            if (t.name == name) return t.gameObject;
            foreach (Transform child in t.m_Children)
            {
                GameObject found = FindActive(child, name);
                if (found != null) return found;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }
    }

    // No rotation in positions: position = parent.position + parent.lossyScale * localPosition.
    public class Transform : Component
    {
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Vector3 m_LocalEuler;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        protected Transform() { }

        public Transform parent { get { return m_Parent; } }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.m_Children)
                    if (child.name == part) { next = child; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + Mul(m_Parent.lossyScale, m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : Div(value - m_Parent.position, m_Parent.lossyScale); }
        }

        internal Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Mul(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 localEulerAngles
        {
            get { return Normalize(m_LocalEuler); }
            internal set { m_LocalEuler = value; }
        }

        public Vector3 eulerAngles
        {
            get { return Normalize(m_Parent == null ? m_LocalEuler : m_Parent.eulerAngles + m_LocalEuler); }
            internal set { m_LocalEuler = m_Parent == null ? value : value - m_Parent.eulerAngles; }
        }

        public void Rotate(Vector3 eulers)
        {
            // Unity composes rotations as quaternions, so adding the angles axis by axis matches
            // Unity only while a single axis turns, for example z alone. With mixed axes the
            // angles here differ from Unity's.
            m_LocalEuler = m_LocalEuler + eulers;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        public void SetAsFirstSibling()
        {
            List<Transform> s = Siblings();
            if (s.Remove(this)) s.Insert(0, this);
        }

        public void SetAsLastSibling()
        {
            List<Transform> s = Siblings();
            if (s.Remove(this)) s.Add(this);
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale, euler = eulerAngles;
            Siblings().Remove(this);
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
                gameObject.m_IsAsset = false;
            }
            else if (!gameObject.m_IsAsset) Engine.s_Roots.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                m_LocalScale = parent == null ? scale : Div(scale, parent.lossyScale);
                eulerAngles = euler;
            }
            Engine.Refresh(gameObject);
        }

        internal List<Transform> Siblings()
        {
            return m_Parent != null ? m_Parent.m_Children : Engine.s_Roots;
        }

        static Vector3 Mul(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        static Vector3 Normalize(Vector3 e)
        {
            return new Vector3(Angle(e.x), Angle(e.y), Angle(e.z));
        }

        static float Angle(float a)
        {
            a %= 360f;
            return a < 0 ? a + 360f : a;
        }
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] internal Vector2 m_SizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            // Unity measures anchoredPosition from the anchors' reference point to the pivot. Here
            // it is just the local x and y, so the two agree only when that reference point is the
            // parent's pivot.
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }
    }
}
