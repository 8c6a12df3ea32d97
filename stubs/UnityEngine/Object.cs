// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform and MonoBehaviour, with the life the scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Object, == and != are not overridden here, so comparisons with null are plain
    /// reference checks.
    /// </summary>
    public class Object
    {
        string m_Name;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    // Every instance field below MonoBehaviour or Component is copied, private
                    // non-serialized ones and dictionaries included, whereas Unity's Instantiate
                    // copies only serialized fields and leaves the others at their initial values.
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.name = source.name + "(Clone)";
            if (copy.activeInHierarchy)
            {
                Engine.Propagate(copy, true);
            }
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.m_ActiveSelf = source.activeSelf;
            copy.transform.localPosition = source.transform.localPosition;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.m_Components)
            {
                if (!(component is Transform))
                {
                    map[component] = copy.Add((Component)Activator.CreateInstance(component.GetType(), true));
                }
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.m_Parent = copy.transform;
                copy.transform.m_Children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(to, Remap(field.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object && map.TryGetValue((Object)value, out mapped))
            {
                return mapped;
            }
            if (value is IList && !(value is Array))
            {
                var list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    list.Add(Remap(item, map));
                }
                return list;
            }
            if (value is Array)
            {
                var array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(Remap(array.GetValue(i), map), i);
                }
                return array;
            }
            if (value is IDictionary)
            {
                return Activator.CreateInstance(value.GetType(), value);
            }
            return value;
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }
    }

    public class GameObject : Object
    {
        internal bool m_ActiveSelf = true;
        internal readonly List<Component> m_Components = new List<Component>();

        /// <summary>
        /// The default name is "GameObject", whereas Unity names a new GameObject "New Game
        /// Object".
        /// </summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = (Transform)Add(new Transform());
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (was != activeInHierarchy)
            {
                Engine.Propagate(this, !was);
            }
        }

        internal Component Add(Component component)
        {
            component.gameObject = this;
            m_Components.Add(component);
            if (component is MonoBehaviour)
            {
                Engine.s_Behaviours.Add((MonoBehaviour)component);
            }
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Add((Component)Activator.CreateInstance(typeof(T), true));
            if (activeInHierarchy)
            {
                Engine.Activate(component as MonoBehaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component component in m_Components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 position
        {
            // World position is the sum of local positions up the parent chain; there is no
            // rotation or scale, unlike Unity's Transform.
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            bool was = gameObject.activeInHierarchy;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = newParent;
            if (newParent != null)
            {
                newParent.m_Children.Add(this);
            }
            position = worldPosition;
            if (was != gameObject.activeInHierarchy)
            {
                Engine.Propagate(gameObject, !was);
            }
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal IEnumerator m_Routine;
        internal MonoBehaviour m_Owner;
        internal float m_Due;
        internal int m_Frame;
    }

    public class MonoBehaviour : Component
    {
        internal bool m_Awoken;
        internal bool m_Started;

        public void Invoke(string methodName, float time)
        {
            Engine.s_Invokes.Add(new Engine.Invocation { m_Owner = this, m_Method = methodName, m_Due = Time.time + time });
        }

        public void CancelInvoke()
        {
            Engine.s_Invokes.RemoveAll(i => i.m_Owner == this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { m_Routine = routine, m_Owner = this, m_Frame = Engine.s_FrameCount };
            if (Engine.Step(coroutine))
            {
                Engine.s_Routines.Add(coroutine);
            }
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            Engine.s_Routines.RemoveAll(r => r.m_Owner == this);
        }
    }
}
