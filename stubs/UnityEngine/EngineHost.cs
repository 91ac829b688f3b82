// Stand-in for Unity's player loop (frames, messages, coroutines, Invoke, Time, Input, Debug, Application): plain working replacement, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;

[assembly: InternalsVisibleTo("DOTween")]
[assembly: InternalsVisibleTo("Purchasing")]

namespace UnityEngine
{
    public static class EngineHost
    {
        public static void Reset(string persistentDataPath, string dataPath)
        {
            foreach (Transform root in Engine.s_Roots) Engine.MarkDestroyed(root.gameObject);
            Engine.s_Roots.Clear();
            Engine.s_Behaviours.Clear();
            Engine.s_Routines.Clear();
            Engine.s_Invokes.Clear();
            Engine.s_ToDestroy.Clear();
            Engine.s_Prefabs.Clear();
            Engine.s_Time = 0;
            Engine.s_MouseDown = false;
            Time.deltaTime = 0;
            Time.realtimeSinceStartup = 0;
            Input.mousePosition = Vector3.zero;
            Resources.s_Cache.Clear();
            EventSystem.current = null;
            Application.Reset(persistentDataPath, dataPath);
            EngineHooks.RaiseResetting();
        }

        public static void RegisterPrefab(string path, GameObject prefab)
        {
            Transform t = prefab.transform;
            t.Siblings().Remove(t);
            t.m_Parent = null;
            prefab.m_IsAsset = true;
            Engine.Silence(prefab);
            Engine.s_Prefabs[path] = prefab;
        }

        public static void Frame(float deltaTime)
        {
            Engine.Frame(deltaTime);
        }

        public static void SetMouse(Vector2 position, bool down)
        {
            Input.mousePosition = position;
            if (down) Engine.s_MouseDown = true;
        }

        public static void Send(GameObject target, string message, object argument = null)
        {
            foreach (Component c in target.m_Components.ToArray())
                if (c is MonoBehaviour b && !b.m_Destroyed) Engine.Call(b, message, argument, argument != null);
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in Engine.s_Behaviours.ToArray())
                if (b.m_Awoken && !b.m_Destroyed && b.gameObject.IsLive) Engine.Call(b, "OnApplicationPause", paused, true);
        }
    }

    internal static class EngineHooks
    {
        internal static event Action<float> Tick;
        internal static event Action Resetting;

        internal static void RaiseTick(float deltaTime)
        {
            try { Tick?.Invoke(deltaTime); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void RaiseResetting()
        {
            Resetting?.Invoke();
        }
    }

    internal static class Engine
    {
        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
            public int frame;
        }

        internal static readonly List<Transform> s_Roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Routines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        internal static readonly List<Object> s_ToDestroy = new List<Object>();
        internal static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal static int s_Frame;
        internal static double s_Time;
        internal static bool s_MouseDown;
        const double Epsilon = 1e-5;

        internal static void Frame(float dt)
        {
            s_Frame++;
            s_Time += dt;
            Time.deltaTime = dt;
            // Advances by the step passed in, not by wall-clock time as in Unity, and there is no
            // timeScale, so deltaTime is exactly the step given to Frame.
            Time.realtimeSinceStartup += dt;
            // Only Start and Update are sent each frame; FixedUpdate and LateUpdate, which Unity
            // calls, are never sent here.
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (b.m_Running && !b.m_Started && !b.m_Destroyed) { b.m_Started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (b.m_Running && b.m_Started && !b.m_Destroyed) Call(b, "Update");
            foreach (Coroutine c in s_Routines.ToArray())
                if (!c.m_Done && Ready(c)) Step(c);
            s_Routines.RemoveAll(c => c.m_Done);
            foreach (Invocation i in s_Invokes.ToArray())
            {
                if (i.owner.m_Destroyed) s_Invokes.Remove(i);
                else if (s_Frame > i.frame && s_Time >= i.at - Epsilon) { s_Invokes.Remove(i); Call(i.owner, i.method); }
            }
            EngineHooks.RaiseTick(dt);
            while (s_ToDestroy.Count > 0)
            {
                Object[] list = s_ToDestroy.ToArray();
                s_ToDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            s_MouseDown = false;
        }

        // Messages: the most-derived declaration of the name, any visibility; exceptions are logged.
        internal static void Call(MonoBehaviour b, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = FindMethod(b.GetType(), name, hasArg);
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 1 ? new object[] { arg } : null); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
        }

        internal static MethodInfo FindMethod(Type type, string name, bool hasArg)
        {
            var key = (type, name, hasArg);
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && !m.IsGenericMethodDefinition && n <= 1 && (found == null || n == (hasArg ? 1 : 0))) found = m;
                }
            s_Methods[key] = found;
            return found;
        }

        // Life cycle: brings every behaviour of go and its children to the state its activity asks for.
        internal static void Refresh(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour b) RefreshBehaviour(b);
            foreach (Transform child in go.transform.m_Children.ToArray()) Refresh(child.gameObject);
        }

        internal static void RefreshBehaviour(MonoBehaviour b)
        {
            if (b.m_Destroyed) return;
            bool live = b.gameObject.IsLive;
            if (live && !b.m_Awoken)
            {
                b.m_Awoken = true;
                Call(b, "Awake");
                live = b.gameObject.IsLive;
            }
            bool run = live && b.m_Enabled && !b.m_Destroyed;
            if (run && !b.m_Running) { b.m_Running = true; Call(b, "OnEnable"); }
            else if (!run && b.m_Running) { b.m_Running = false; Call(b, "OnDisable"); }
            if (!live) StopCoroutines(b);
        }

        internal static void Silence(GameObject go)
        {
            foreach (Component c in go.m_Components)
                if (c is MonoBehaviour b) { b.m_Running = false; StopCoroutines(b); }
            foreach (Transform child in go.transform.m_Children) Silence(child.gameObject);
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine c in s_Routines)
                if (ReferenceEquals(c.m_Owner, b)) c.m_Done = true;
        }

        // Coroutines: runs the routine up to its next yield and records what it waits for.
        internal static void Step(Coroutine co)
        {
            co.m_Wait = null;
            co.m_Until = 0;
            while (true)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.m_Done = true; return; }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { co.m_Done = true; return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                // Any other yielded value, null included, waits only until the next frame, so
                // WaitForEndOfFrame and WaitForFixedUpdate do not wait as they do in Unity.
                if (current is WaitForSeconds w) co.m_Until = s_Time + w.m_Seconds;
                else if (current is Coroutine || current is AsyncOperation) co.m_Wait = current;
                co.m_Frame = s_Frame;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.IsLive || s_Frame <= co.m_Frame || s_Time < co.m_Until - Epsilon) return false;
            if (co.m_Wait is Coroutine other) return other.m_Done;
            if (co.m_Wait is AsyncOperation op) return op.isDone;
            return true;
        }

        // End of frame destruction: OnDisable/OnDestroy, then the objects compare equal to null.
        static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            if (o is GameObject go)
            {
                Kill(go);
                go.transform.Siblings().Remove(go.transform);
            }
            else if (o is Component c)
            {
                if (c is Transform) return;
                Dispose(c);
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
            }
            else o.m_Destroyed = true;
        }

        static void Kill(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray()) Dispose(c);
            foreach (Transform child in go.transform.m_Children.ToArray()) Kill(child.gameObject);
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
            go.m_Destroyed = true;
        }

        static void Dispose(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if ((object)b == null) return;
            if (b.m_Running) { b.m_Running = false; Call(b, "OnDisable"); }
            if (b.m_Awoken) Call(b, "OnDestroy");
            s_Behaviours.Remove(b);
            StopCoroutines(b);
        }

        internal static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
            go.m_Destroyed = true;
            foreach (Transform child in go.transform.m_Children) MarkDestroyed(child.gameObject);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button)
        {
            // Only the left button is seen, and it reads true only for the frame after SetMouse
            // with down, because Frame clears the flag at its end; Unity also reports buttons 1
            // and 2.
            return button == 0 && Engine.s_MouseDown;
        }
    }

    public enum LogType { Log, Warning, Error, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }

        internal static void LogException(Exception exception)
        {
            Emit(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        static void Write(LogType type, object message)
        {
            Emit(message == null ? "" : message.ToString(), "", type);
        }

        static void Emit(string condition, string stackTrace, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? condition : type + ": " + condition + (stackTrace.Length > 0 ? "\n" + stackTrace : ""));
            Application.Raise(condition, stackTrace, type);
        }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, WebGLPlayer, WindowsPlayer, OSXPlayer }

    public static class Application
    {
        public static event Action<string, string, LogType> logMessageReceived;

        public static string persistentDataPath { get; private set; }
        internal static string dataPath { get; private set; }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        /// <summary>
        /// Always Android, whatever machine runs the code; Unity gives the platform of the running
        /// player.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static void OpenURL(string url)
        {
            // Only logs the URL; Unity hands it to the system to open.
            Debug.Log("OpenURL: " + url);
        }

        internal static void Reset(string persistent, string data)
        {
            persistentDataPath = persistent;
            dataPath = data;
            logMessageReceived = null;
        }

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            Action<string, string, LogType> handler = logMessageReceived;
            if (handler == null) return;
            try { handler(condition, stackTrace, type); }
            catch (Exception e) { Console.WriteLine("Exception in logMessageReceived: " + e); }
        }
    }
}
