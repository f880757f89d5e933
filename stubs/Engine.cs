// A plain stand-in for the Unity engine's player loop: the host's part, which the start and the tests drive.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances a fixed 0.02 seconds, so frame n ends at n times 0.02. Unity's
        /// frame time varies and its FixedUpdate runs on a separate clock, whereas Frame sends
        /// FixedUpdate exactly once per frame, just before Update.
        /// </summary>
        public const float deltaTime = 0.02f;
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<GameObject> destroyed = new List<GameObject>();
        static List<Routine> waiting = new List<Routine>(), endOfFrame = new List<Routine>();
        static int frame;
        static float time;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float due;
            public int frame;
        }

        public static void Frame(params string[] held)
        {
            Frame(0, held);
        }

        /// <summary>
        /// Runs one frame with these keys (and "mouse 0", the left button) held and this wheel delta:
        /// Start, FixedUpdate, Update, due coroutines, end of frame, then time moves on by deltaTime.
        /// </summary>
        public static void Frame(float wheel, params string[] held)
        {
            Input.before = Input.held;
            Input.held = new HashSet<string>(held);
            Input.wheel = wheel;
            List<MonoBehaviour> running = behaviours.ToList();
            foreach (string message in new[] { "Start", "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour behaviour in running.Where(b => b.gameObject.activeInHierarchy))
                {
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        Send(behaviour, "Start");
                    }
                    if (message != "Start")
                    {
                        Send(behaviour, message);
                    }
                }
            }
            foreach (Routine routine in waiting.ToList())
            {
                if (routine.frame < frame && time + 0.0001f >= routine.due)
                {
                    waiting.Remove(routine);
                    Step(routine);
                }
            }
            List<Routine> ending = endOfFrame;
            endOfFrame = new List<Routine>();
            ending.ForEach(Step);
            foreach (GameObject gameObject in destroyed.ToList())
            {
                gameObject.transform.Link(null);
                MarkDestroyed(gameObject);
            }
            destroyed.Clear();
            behaviours.RemoveAll(b => b.gameObject.destroyed);
            frame++;
            time = frame * deltaTime;
        }

        static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Transform child in gameObject.transform)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        public static bool IsDestroyed(GameObject gameObject)
        {
            return gameObject.destroyed;
        }

        /// <summary>Runs a coroutine up to its next yield and files it by what it waits for.</summary>
        internal static void Step(Routine routine)
        {
            if (routine.owner.gameObject.destroyed || !routine.body.MoveNext())
            {
                return;
            }
            if (routine.body.Current is WaitForEndOfFrame)
            {
                endOfFrame.Add(routine);
                return;
            }
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.due = time + (wait == null ? 0 : wait.seconds);
            routine.frame = frame;
            waiting.Add(routine);
        }

        internal static void Send(MonoBehaviour behaviour, string name, params object[] values)
        {
            MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                // Arguments are passed only to methods that take parameters, and a name with no
                // matching method is skipped silently.
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : values, null);
            }
        }

        /// <summary>Sets a field, serialized private ones included, as the editor's inspector does.</summary>
        public static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>Forgets every object, routine, input and setting, and starts time again.</summary>
        public static void Reset()
        {
            behaviours.Clear();
            destroyed.Clear();
            waiting.Clear();
            endOfFrame.Clear();
            frame = 0;
            time = 0;
            Input.held = new HashSet<string>();
            Input.before = new HashSet<string>();
            Input.wheel = 0;
            PlayerPrefs.strings.Clear();
            Cursor.lockState = CursorLockMode.None;
            Random.source = new System.Random(1);
        }
    }
}
