// Stand-in for the Unity engine, not Unity: the scene and the frame loop that the engine would run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FixedDeltaTime = 0.02f;

        internal static readonly List<GameObject> _scene = new List<GameObject>();
        internal static readonly List<(float due, MonoBehaviour owner, string method)> _invokes = new List<(float, MonoBehaviour, string)>();
        internal static readonly List<Object> _doomed = new List<Object>();
        private static readonly List<(IEnumerator routine, MonoBehaviour owner, float due, int frame)> _routines = new List<(IEnumerator, MonoBehaviour, float, int)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        private static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();
        private static int _frame;

        // The active objects of the scene
        public static IEnumerable<GameObject> Objects => _scene.Where(g => g.Active);

        // Takes an object and its children out of the scene, to be copied by Instantiate
        public static GameObject Prefab(GameObject obj)
        {
            _scene.Remove(obj);
            foreach (Transform child in obj.transform._children)
            {
                Prefab(child.gameObject);
            }
            return obj;
        }

        // Empties the scene, the clock and the input, for tests
        public static void Reset()
        {
            _scene.ForEach(Kill);
            _scene.Clear();
            _invokes.Clear();
            _routines.Clear();
            _doomed.Clear();
            _touching.Clear();
            Physics2D._ignored.Clear();
            Input.held.Clear();
            Input._previous.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            Cursor.visible = true;
            Random.InitState(0);
        }

        /// <summary>
        /// Every frame advances time by exactly FixedDeltaTime times timeScale. The engine sends
        /// only Awake, Start, Update, OnTriggerEnter2D and invoked names; unlike Unity,
        /// FixedUpdate, LateUpdate, OnEnable, OnDisable, OnDestroy and OnTriggerExit2D never
        /// arrive.
        /// </summary>
        public static void Step()
        {
            _frame++;
            Time.deltaTime = FixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Wake(_scene.ToList());
            foreach (MonoBehaviour script in Scripts().Where(s => s._awake && !s._started))
            {
                script._started = true;
                Send(script, "Start");
            }
            Physics2D.Simulate(Time.deltaTime);
            foreach (MonoBehaviour script in Scripts().Where(s => s._started))
            {
                if (script.enabled && script.gameObject.Active)
                {
                    Send(script, "Update");
                }
            }
            foreach (var call in _invokes.Where(i => i.due <= Time.time).ToList())
            {
                _invokes.Remove(call);
                if (call.owner)
                {
                    Send(call.owner, call.method);
                }
            }
            foreach (var entry in _routines.Where(r => r.due <= Time.time && r.frame < _frame).ToList())
            {
                _routines.Remove(entry);
                Resume(entry.routine, entry.owner);
            }
            foreach (Object obj in _doomed)
            {
                if (obj is GameObject gameObject)
                {
                    gameObject.transform._parent?._children.Remove(gameObject.transform);
                    Kill(gameObject);
                }
                else if (obj is Component component)
                {
                    component.gameObject._components.Remove(component);
                    component._destroyed = true;
                }
            }
            _doomed.Clear();
            _scene.RemoveAll(g => g._destroyed);
            Input._previous = new HashSet<KeyCode>(Input.held);
        }

        internal static IEnumerable<T> Live<T>() => Objects.SelectMany(g => g._components.OfType<T>()).ToList();

        private static IEnumerable<MonoBehaviour> Scripts() => Live<MonoBehaviour>().Where(s => s.enabled);

        internal static void Wake(IEnumerable<GameObject> objects)
        {
            foreach (MonoBehaviour script in objects.Where(g => g.Active).SelectMany(g => g._components.OfType<MonoBehaviour>()).ToList())
            {
                if (!script._awake)
                {
                    script._awake = true;
                    Send(script, "Awake");
                }
            }
        }

        internal static void Resume(IEnumerator routine, MonoBehaviour owner)
        {
            // A coroutine keeps running while its owner exists, even on an inactive object,
            // whereas Unity stops an object's coroutines when it is deactivated.
            if (owner && routine.MoveNext())
            {
                // Anything yielded other than WaitForSeconds waits one frame; Unity instead runs a
                // yielded IEnumerator as a nested coroutine and waits for it to finish.
                float wait = routine.Current is WaitForSeconds w ? w._seconds : 0;
                _routines.Add((routine, owner, Time.time + wait, _frame));
            }
        }

        // Sends the triggers' messages of the pairs that started to overlap
        internal static void Touch(List<(Collider2D, Collider2D)> overlapping)
        {
            var touching = new HashSet<(Collider2D, Collider2D)>(overlapping);
            foreach ((Collider2D a, Collider2D b) in overlapping.Where(p => !_touching.Contains(p)))
            {
                Broadcast(a.gameObject, "OnTriggerEnter2D", b);
                Broadcast(b.gameObject, "OnTriggerEnter2D", a);
            }
            _touching = touching;
        }

        private static void Broadcast(GameObject target, string method, object argument)
        {
            foreach (MonoBehaviour script in target._components.OfType<MonoBehaviour>().ToList())
            {
                Send(script, method, argument);
            }
        }

        // Finds the message by name, private ones included, as Unity does
        private static void Send(MonoBehaviour script, string method, params object[] arguments)
        {
            var key = (script.GetType(), method);
            if (!_messages.TryGetValue(key, out MethodInfo info))
            {
                _messages[key] = info = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            info?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        private static void Kill(GameObject obj)
        {
            obj._destroyed = true;
            obj._components.ForEach(c => c._destroyed = true);
            obj.transform._children.ForEach(c => Kill(c.gameObject));
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float time;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void LogWarning(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public enum KeyCode { W, A, S, D, P, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Mouse0, Mouse1 }

    // The host sets the held keys (mouse buttons as Mouse0, Mouse1) and the mouse's pixel
    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        internal static HashSet<KeyCode> _previous = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !_previous.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
    }
}
