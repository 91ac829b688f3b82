// Stand-in for Unity's behaviours, coroutines and small engine components (MonoBehaviour, Camera, Animator, AudioSource, attributes): plain working replacement, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour b) Engine.RefreshBehaviour(b);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Running, m_Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.IsLive)
            {
                Debug.LogError("StartCoroutine on '" + name + "' not run: its object is not active");
                return null;
            }
            var co = new Coroutine(this, routine);
            Engine.s_Routines.Add(co);
            Engine.Step(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if ((object)routine != null) routine.m_Done = true;
        }

        public void Invoke(string methodName, float time)
        {
            if (Engine.FindMethod(GetType(), methodName, false) == null)
            {
                Debug.LogError("Invoke: " + GetType().Name + " has no method " + methodName);
                return;
            }
            Engine.s_Invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Engine.s_Time + time, frame = Engine.s_Frame });
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal int m_Frame;
        internal double m_Until;
        internal object m_Wait;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }
    }

    public class Camera : Behaviour
    {
        // The first enabled Camera on an active scene object.
        public static Camera main
        {
            // Ignores tags and gives the first enabled Camera found depth first from the scene
            // roots; Unity's Camera.main looks for an enabled camera tagged MainCamera.
            get
            {
                foreach (Transform root in Engine.s_Roots)
                {
                    Camera c = FindIn(root);
                    if (c != null) return c;
                }
                return null;
            }
        }

        static Camera FindIn(Transform t)
        {
            if (!t.gameObject.m_ActiveSelf) return null;
            Camera c = t.GetComponent<Camera>();
            if (c != null && c.enabled) return c;
            foreach (Transform child in t.m_Children)
            {
                c = FindIn(child);
                if (c != null) return c;
            }
            return null;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Gives the point back unchanged; Unity maps screen pixels through the camera's
            // projection and transform.
            return position;
        }
    }

    public class Animator : Behaviour
    {
        string m_State;

        // Stand-in observation point: the last state given to Play.
        public string currentState { get { return m_State; } }

        public void Play(string stateName)
        {
            m_State = stateName;
        }

        public void StopPlayback()
        {
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;
        bool m_Playing;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool isPlaying { get { return m_Playing; } }

        public void Play() { m_Playing = m_Clip != null; }
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }

        /// <summary>
        /// Plays nothing and leaves isPlaying as it was; Unity plays the clip once without
        /// replacing clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip(string name)
        {
            m_Name = name;
        }
    }

    public class Collision2D
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Required;

        public RequireComponent(Type requiredComponent)
        {
            m_Required = requiredComponent;
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : Attribute
    {
    }
}
