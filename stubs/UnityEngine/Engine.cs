// Stand-in for the Unity engine's player loop: the frame loop with a simulated clock, messages by name, Invoke and coroutines.
// Engine itself has no Unity counterpart: the start (example/) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        internal class Invocation
        {
            public MonoBehaviour m_Owner;
            public string m_Method;
            public float m_Due;
        }

        internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static List<Invocation> s_Invokes = new List<Invocation>();
        internal static List<Coroutine> s_Routines = new List<Coroutine>();
        internal static int s_FrameCount;

        // A fresh engine and fresh stand-ins, as at a new start: every static of this library (and of the given ones) back to its first value.
        public static void Reset(params Assembly[] assemblies)
        {
            foreach (Type type in typeof(Engine).Assembly.GetTypes().Concat(assemblies.SelectMany(a => a.GetTypes())))
            {
                if (type.ContainsGenericParameters)
                {
                    continue;
                }
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        field.SetValue(null, null);
                    }
                }
                if (type.TypeInitializer != null)
                {
                    type.TypeInitializer.Invoke(null, null);
                }
            }
        }

        public static bool Pending
        {
            get { return s_Invokes.Count > 0 || s_Routines.Count > 0 || s_Behaviours.Exists(b => !b.m_Started && b.gameObject.activeInHierarchy); }
        }

        public static void Frame()
        {
            s_FrameCount++;
            // Each frame advances the clock by the fixed FrameTime scaled by Time.timeScale,
            // whereas Unity's deltaTime is the measured length of the last frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (!behaviour.m_Started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.m_Started = true;
                    var routine = Message(behaviour, "Start", false) as IEnumerator;
                    if (routine != null)
                    {
                        behaviour.StartCoroutine(routine);
                    }
                }
            }
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (behaviour.m_Started && behaviour.gameObject.activeInHierarchy)
                {
                    Message(behaviour, "Update", false);
                }
            }
            foreach (Invocation invocation in s_Invokes.ToArray())
            {
                if (invocation.m_Due <= Time.time && s_Invokes.Remove(invocation))
                {
                    Message(invocation.m_Owner, invocation.m_Method, true);
                }
            }
            foreach (Coroutine coroutine in s_Routines.ToArray())
            {
                if (coroutine.m_Due <= Time.time && coroutine.m_Frame < s_FrameCount && s_Routines.Contains(coroutine) && !Step(coroutine))
                {
                    s_Routines.Remove(coroutine);
                }
            }
        }

        // Runs frames until no Start, Invoke or coroutine is pending, for maxSeconds of simulated time at the most.
        public static void RunUntilIdle(float maxSeconds = 5f)
        {
            float end = Time.time + maxSeconds;
            do
            {
                Frame();
            }
            while (Pending && Time.time < end);
        }

        public static void SendMessageToAll(string method, params object[] args)
        {
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (behaviour.gameObject.activeInHierarchy && Find(behaviour.GetType(), method, args.Length) != null)
                {
                    Message(behaviour, method, false, args);
                }
            }
        }

        // Calls a method by name, private or public, declared on the target's class or its bases, as SendMessage does.
        public static object Call(object target, string method, params object[] args)
        {
            MethodInfo info = Find(target.GetType(), method, args.Length);
            if (info == null)
            {
                throw new MissingMethodException(target.GetType().Name, method);
            }
            try
            {
                return info.Invoke(info.IsStatic ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static MethodInfo Find(Type type, string method, int count)
        {
            for (; type != null; type = type.BaseType)
            {
                foreach (MethodInfo info in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (info.Name == method && info.GetParameters().Length == count)
                    {
                        return info;
                    }
                }
            }
            return null;
        }

        // A message the engine sends: a missing method is skipped (or reported, for Invoke), an exception is logged as Unity does.
        internal static object Message(MonoBehaviour target, string method, bool required, params object[] args)
        {
            if (Find(target.GetType(), method, args.Length) == null)
            {
                if (required)
                {
                    Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
                }
                return null;
            }
            try
            {
                return Call(target, method, args);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return null;
            }
        }

        internal static void Activate(MonoBehaviour behaviour)
        {
            if (behaviour == null)
            {
                return;
            }
            if (!behaviour.m_Awoken)
            {
                behaviour.m_Awoken = true;
                Message(behaviour, "Awake", false);
            }
            Message(behaviour, "OnEnable", false);
        }

        internal static void Propagate(GameObject gameObject, bool active)
        {
            foreach (Component component in gameObject.m_Components.ToArray())
            {
                var behaviour = component as MonoBehaviour;
                if (active)
                {
                    Activate(behaviour);
                }
                else if (behaviour != null)
                {
                    Message(behaviour, "OnDisable", false);
                    behaviour.StopAllCoroutines();
                }
            }
            foreach (Transform child in gameObject.transform.m_Children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Propagate(child.gameObject, active);
                }
            }
        }

        // Runs a coroutine to its next yield; false when it has ended.
        internal static bool Step(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
            var wait = coroutine.m_Routine.Current as WaitForSeconds;
            // Any yield other than WaitForSeconds, a yielded Coroutine included, resumes on the
            // next frame, whereas Unity resumes after a yielded Coroutine has finished.
            coroutine.m_Due = Time.time + (wait == null ? 0f : wait.m_Seconds);
            coroutine.m_Frame = s_FrameCount;
            return more;
        }
    }
}
