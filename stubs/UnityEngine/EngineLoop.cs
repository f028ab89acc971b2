// Stand-in for the Unity engine's player loop: messages found by name, coroutines and invokes in
// game time, deferred destroys, Time and WaitForSeconds. The host (the Player, a test) calls Step
// for each frame; the engine's state is static.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public double resumeAt;
            public int frame;
        }

        class Pending
        {
            public MonoBehaviour owner;
            public Object target;
            public string method;
            public double at;
            public float repeat;
        }

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Routine> s_routines = new List<Routine>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<Pending> s_invokes = new List<Pending>();
        static readonly List<Pending> s_destroys = new List<Pending>();
        static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        internal static double s_time;
        static int s_frame;

        /// <summary>The scene's live objects, for the host's renderer.</summary>
        public static IList<GameObject> sceneObjects
        {
            get { return s_objects.AsReadOnly(); }
        }

        /// <summary>Set once the game calls Application.Quit; the host then ends the run.</summary>
        public static bool hasQuit { get; private set; }

        /// <summary>
        /// One frame: Start for new behaviours, Update, due coroutines and invokes, tweens, trigger
        /// checks, OnGUI, then the pending destroys.
        /// </summary>
        public static void Step()
        {
            s_frame++;
            s_time += Time.deltaTime;
            for (int i = 0; i < s_behaviours.Count; i++)
            {
                MonoBehaviour b = s_behaviours[i];
                if (!b.m_started && Runs(b))
                {
                    b.m_started = true;
                    Send(b, "Start");
                }
            }
            // Only Start, Update and OnGUI reach behaviours each frame in this stub; FixedUpdate
            // and LateUpdate, which Unity sends, are never sent.
            foreach (MonoBehaviour b in Started())
            {
                Send(b, "Update");
            }
            RunRoutines();
            RunInvokes();
            DG.Tweening.DOTween.Update(Time.deltaTime);
            // Triggers are checked here after Update, the coroutines and the tweens, while in
            // Unity physics and its trigger messages run in the fixed step before Update.
            Physics.CheckTriggers();
            GUI.s_labels.Clear();
            foreach (MonoBehaviour b in Started())
            {
                Send(b, "OnGUI");
            }
            FlushDestroys();
            Input.EndFrame();
        }

        /// <summary>
        /// A new scene: every object but those kept by DontDestroyOnLoad goes, with its coroutines
        /// and invokes; time, input and the platform start again.
        /// </summary>
        public static void LoadScene()
        {
            foreach (GameObject o in s_objects.ToArray())
            {
                if (!o.m_keep && o.transform.parent == null)
                {
                    DestroyNow(o);
                }
            }
            s_destroys.Clear();
            hasQuit = false;
            Input.SetMouseButton(false);
            Input.EndFrame();
            Application.platform = RuntimePlatform.LinuxPlayer;
        }

        /// <summary>What the editor's scene view does: OnDrawGizmos on every behaviour.</summary>
        public static void DrawGizmos()
        {
            Gizmos.s_icons.Clear();
            foreach (MonoBehaviour b in s_behaviours.ToArray())
            {
                if (Runs(b))
                {
                    Send(b, "OnDrawGizmos");
                }
            }
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour b in s_behaviours.ToArray())
            {
                Send(b, "OnApplicationQuit");
            }
            hasQuit = true;
        }

        static bool Runs(MonoBehaviour b)
        {
            return b && b.enabled && b.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> Started()
        {
            return s_behaviours.FindAll(b => b.m_started && Runs(b));
        }

        internal static void Awake(MonoBehaviour b)
        {
            s_behaviours.Add(b);
            // Only Awake is sent when a behaviour is added; Unity follows it with OnEnable for an
            // enabled behaviour on an active object, which this stub never sends.
            Send(b, "Awake");
        }

        // A message is any method of that name, private ones too. An exception is printed and the
        // frame goes on, as in the engine.
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = Find(b.GetType(), message);
            if (m != null && m.GetParameters().Length == args.Length)
            {
                Call(m, b, args);
            }
        }

        static void Call(MethodInfo m, object target, object[] args)
        {
            try
            {
                m.Invoke(m.IsStatic ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (!s_methods.TryGetValue(key, out found))
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = Array.Find(t.GetMethods(flags | BindingFlags.Static), m => m.Name == name);
                }
                s_methods[key] = found;
            }
            return found;
        }

        // Runs to the first yield at once.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner, routine = routine };
            if (Advance(r))
            {
                s_routines.Add(r);
            }
            return new Coroutine();
        }

        static bool Advance(Routine r)
        {
            try
            {
                if (!r.routine.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            WaitForSeconds wait = r.routine.Current as WaitForSeconds;
            // Anything yielded other than WaitForSeconds, a Coroutine included, resumes on the
            // next frame here, while Unity waits for a yielded Coroutine to finish.
            r.resumeAt = s_time + (wait == null ? 0 : wait.m_seconds);
            r.frame = s_frame;
            return true;
        }

        // A coroutine stops with its object's destruction or deactivation.
        static void RunRoutines()
        {
            foreach (Routine r in s_routines.ToArray())
            {
                if (!s_routines.Contains(r))
                {
                    continue;
                }
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                {
                    s_routines.Remove(r);
                }
                else if (r.frame < s_frame && r.resumeAt <= s_time + 1e-6 && !Advance(r))
                {
                    s_routines.Remove(r);
                }
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_invokes.Add(new Pending { owner = owner, method = method, at = s_time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_invokes.RemoveAll(p => p.owner == owner && p.method == method);
        }

        // Due invokes run, a repeating one as many times as its rate fits in the frame.
        static void RunInvokes()
        {
            foreach (Pending p in s_invokes.ToArray())
            {
                while (p.owner && p.at <= s_time + 1e-6 && s_invokes.Contains(p))
                {
                    if (p.repeat > 0f)
                    {
                        p.at += p.repeat;
                    }
                    else
                    {
                        s_invokes.Remove(p);
                    }
                    MethodInfo m = Find(p.owner.GetType(), p.method);
                    if (m == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + p.owner.GetType().Name + "." + p.method + " couldn't be called.");
                        break;
                    }
                    Call(m, p.owner, new object[0]);
                }
            }
            s_invokes.RemoveAll(p => !p.owner);
        }

        internal static void ScheduleDestroy(Object target, float t)
        {
            s_destroys.Add(new Pending { target = target, at = s_time + t });
        }

        static void FlushDestroys()
        {
            Pending due;
            while ((due = s_destroys.Find(p => p.at <= s_time + 1e-6)) != null)
            {
                s_destroys.Remove(due);
                DestroyNow(due.target);
            }
        }

        // OnDisable runs, children go too; its coroutines and invokes stop with it.
        static void DestroyNow(Object target)
        {
            if (target.m_destroyed)
            {
                return;
            }
            GameObject go = target as GameObject;
            if (go == null)
            {
                Component c = (Component)target;
                if (c is MonoBehaviour && Runs((MonoBehaviour)c))
                {
                    // A destroyed behaviour gets OnDisable only in this stub; Unity also sends it
                    // OnDestroy.
                    Send((MonoBehaviour)c, "OnDisable");
                }
                c.m_destroyed = true;
                c.gameObject.m_components.Remove(c);
                s_behaviours.Remove(c as MonoBehaviour);
                return;
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                DestroyNow(child.gameObject);
            }
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour && Runs((MonoBehaviour)c))
                {
                    Send((MonoBehaviour)c, "OnDisable");
                }
                c.m_destroyed = true;
                s_behaviours.Remove(c as MonoBehaviour);
            }
            go.m_destroyed = true;
            go.transform.parent = null;
            s_objects.Remove(go);
        }
    }

    public static class Time
    {
        /// <summary>The fixed step of game time that one frame takes.</summary>
        public static float deltaTime
        {
            // Fixed at 0.02 seconds in this stub; in Unity deltaTime is the measured length of the
            // last frame, so it varies.
            get { return 0.02f; }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }
}
