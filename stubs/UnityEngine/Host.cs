// Plain stand-in for the Unity engine's player loop: the host-facing side, not engine API, that the
// start (example/) and the tests use to run the scene, press keys, touch objects and register assets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        sealed class Timer
        {
            public Object target;
            public string method;
            public float left;
        }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();
        static Vector2 pointer;
        static bool running;

        /// <summary>
        /// Every line that the stand-ins have told, in order, as printed on standard output.
        /// </summary>
        public static readonly List<string> Told = new List<string>();

        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Empties the scene, the assets, the timers and the preferences held in memory.
        /// </summary>
        public static void Reset()
        {
            scene.Clear();
            timers.Clear();
            doomed.Clear();
            touching.Clear();
            Resources.assets.Clear();
            Told.Clear();
            Input.pressed.Clear();
            Input.down.Clear();
            PlayerPrefs.Forget();
            running = false;
            QuitRequested = false;
            Time.timeScale = 1;
            Time.time = 0;
        }

        /// <summary>
        /// Makes an object an asset that Resources.Load answers under the path.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go)
                Prefab(go);
            Resources.assets[path] = asset;
        }

        /// <summary>
        /// Takes an object and its children out of the scene: an asset gets no messages, is not
        /// found by tag and has no physics.
        /// </summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject g in Tree(go))
            {
                g.isAsset = true;
                scene.Remove(g);
            }
            return go;
        }

        public static GameObject Find(string name) => scene.Find(g => g.name == name);

        public static IEnumerable<GameObject> Scene => scene;

        public static void PressKey(KeyCode key) => Input.pressed.Add(key);

        public static void PointerDown(GameObject target, Vector2 position)
        {
            pointer = position;
            Each<IPointerDownHandler>(target, h => h.OnPointerDown(new PointerEventData { position = position }));
        }

        public static void PointerDrag(GameObject target, Vector2 position)
        {
            var data = new PointerEventData { position = position, delta = position - pointer };
            pointer = position;
            Each<IDragHandler>(target, h => h.OnDrag(data));
        }

        public static void PointerUp(GameObject target) => Each<IPointerUpHandler>(target, h => h.OnPointerUp(new PointerEventData { position = pointer }));

        public static void Click(GameObject target) => Each<IPointerClickHandler>(target, h => h.OnPointerClick(new PointerEventData { position = pointer }));

        static void Each<T>(GameObject target, Action<T> handle)
        {
            foreach (Component c in target.components.ToList())
                if (c is T handler)
                    Guard(() => handle(handler));
        }

        public static void Run(float seconds, float step = 0.02f)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0; i--)
                Step(step);
        }

        /// <summary>
        /// One frame of dt seconds, in the engine's order.
        /// </summary>
        public static void Step(float dt)
        {
            running = true;
            Time.step = dt;
            Input.down.Clear();
            Input.down.UnionWith(Input.pressed);
            Input.pressed.Clear();
            // Unlike Unity, which wakes a script as soon as it is created, a script made between
            // frames waits for this loop in the next Step.
            foreach (MonoBehaviour s in Live<MonoBehaviour>())
                if (!s.awoken && IsLive(s))
                    Wake(s);
            foreach (MonoBehaviour s in Live<MonoBehaviour>())
                if (!s.started && IsLive(s))
                {
                    s.started = true;
                    Send(s, "Start");
                }
            if (Time.timeScale > 0)
            {
                // Unlike Unity, which runs FixedUpdate and physics on a fixed timestep, possibly
                // several times or not at all in a frame, this runs each once per Step with the
                // frame's dt.
                Call("FixedUpdate");
                Physics();
            }
            Call("Update");
            foreach (Animator animator in Live<Animator>())
                animator.Advance(Time.deltaTime);
            foreach (Timer timer in timers.ToList())
            {
                timer.left -= Time.deltaTime;
                if (timer.left > 0)
                    continue;
                timers.Remove(timer);
                if (timer.method == null)
                    doomed.Add(timer.target);
                else if (timer.target)
                    Send((MonoBehaviour)timer.target, timer.method);
            }
            Call("LateUpdate");
            Time.time += Time.deltaTime;
            while (doomed.Count > 0)
            {
                List<Object> now = doomed.ToList();
                doomed.Clear();
                now.ForEach(DestroyNow);
            }
        }

        static void Call(string method)
        {
            foreach (MonoBehaviour s in Live<MonoBehaviour>())
                if (s.started && IsLive(s))
                    Send(s, method);
        }

        static List<T> Live<T>()
        {
            var live = new List<T>();
            foreach (GameObject g in scene)
                if (g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is T found && !c.destroyed)
                            live.Add(found);
            return live;
        }

        static bool IsLive(Component c) => !c.destroyed && c.gameObject.activeInHierarchy;

        static void Wake(MonoBehaviour s)
        {
            s.awoken = true;
            Send(s, "Awake");
            Send(s, "OnEnable");
        }

        static IEnumerable<GameObject> Tree(GameObject go) => go.transform.children.SelectMany(child => Tree(child.gameObject)).Prepend(go).ToList();

        /// <summary>
        /// A running scene wakes and enables what comes alive at once, and disables what goes.
        /// </summary>
        internal static void Activated(GameObject go, bool nowActive)
        {
            if (!running || go.isAsset)
                return;
            foreach (GameObject g in Tree(go))
                foreach (MonoBehaviour s in g.components.OfType<MonoBehaviour>().ToList())
                    if (nowActive && IsLive(s))
                    {
                        if (!s.awoken)
                            Wake(s);
                        else
                            Send(s, "OnEnable");
                    }
                    else if (!nowActive && s.awoken && ActiveBelow(g, go))
                        Send(s, "OnDisable");
        }

        static bool ActiveBelow(GameObject g, GameObject top)
        {
            for (; g != top; g = g.transform.parent.gameObject)
                if (!g.activeSelf)
                    return false;
            return true;
        }

        internal static void Invoke(MonoBehaviour s, string method, float delay) => timers.Add(new Timer { target = s, method = method, left = delay });

        internal static void Destroy(Object obj, float delay)
        {
            if (delay > 0)
                timers.Add(new Timer { target = obj, left = delay });
            else if (obj)
                doomed.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                    Activated(go, false);
                go.transform.Detach();
                // Unlike Unity, destroyed objects and their scripts get no OnDestroy message here.
                foreach (GameObject g in Tree(go))
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    scene.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                // Destroying a single component sends it neither OnDisable nor OnDestroy, both of
                // which Unity sends.
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
                obj.destroyed = true;
        }

        // Bodies move and fall to y = 0; then touching boxes of active objects, at least one with a
        // body, are paired: a pair with a trigger gets OnTriggerEnter when it begins, two solid
        // colliders get OnCollisionStay while they touch and OnCollisionExit when they part.
        static void Physics()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody body in Live<Rigidbody>())
            {
                // Every live body falls at 9.81 and stops at y = 0, a floor that Unity does not
                // have; bodies are never pushed apart, so solid colliders pass through each other,
                // unlike in Unity.
                body.velocity.y -= 9.81f * dt;
                Vector3 p = body.transform.position + body.velocity * dt;
                if (p.y < 0)
                {
                    p.y = 0;
                    body.velocity.y = Math.Max(body.velocity.y, 0);
                }
                body.transform.position = p;
            }
            List<Collider> colliders = Live<Collider>();
            Bounds[] bounds = colliders.Select(c => c.bounds).ToArray();
            Rigidbody[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (!ReferenceEquals(bodies[i], bodies[j]) && bounds[i].Intersects(bounds[j]))
                        now[(colliders[i], colliders[j])] = !colliders[i].isTrigger && !colliders[j].isTrigger;
            // Unlike Unity, a trigger pair gets no OnTriggerStay or OnTriggerExit, and two solid
            // colliders get no OnCollisionEnter.
            foreach (((Collider a, Collider b), bool solid) in now)
                if (solid)
                {
                    Message(a, "OnCollisionStay", new Collision { collider = b });
                    Message(b, "OnCollisionStay", new Collision { collider = a });
                }
                else if (!touching.ContainsKey((a, b)))
                {
                    Message(a, "OnTriggerEnter", b);
                    Message(b, "OnTriggerEnter", a);
                }
            foreach (((Collider a, Collider b), bool solid) in touching)
                if (solid && !now.ContainsKey((a, b)))
                {
                    Message(a, "OnCollisionExit", new Collision { collider = b });
                    Message(b, "OnCollisionExit", new Collision { collider = a });
                }
            touching = now;
        }

        static void Message(Collider c, string method, object argument)
        {
            if (!c)
                return;
            SendMessage(c.gameObject, method, argument);
            Rigidbody body = c.attachedRigidbody;
            if (body != null && body.gameObject != c.gameObject)
                SendMessage(body.gameObject, method, argument);
        }

        /// <summary>
        /// Calls the method, whatever its access, on each script of the object that has it.
        /// </summary>
        internal static void SendMessage(GameObject go, string method, object argument)
        {
            foreach (MonoBehaviour s in go.components.OfType<MonoBehaviour>().ToList())
                if (!s.destroyed)
                    Send(s, method, argument);
        }

        static void Send(MonoBehaviour s, string method, object argument = null)
        {
            Type type = s.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length <= 1);
                methods[(type, method)] = found;
            }
            if (found != null)
                Guard(() => found.Invoke(s, found.GetParameters().Length == 0 ? null : new[] { argument }));
        }

        /// <summary>
        /// As in the engine, a script's exception is logged and the frame goes on.
        /// </summary>
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception cause = e is TargetInvocationException { InnerException: Exception inner } ? inner : e;
                // Unity logs the whole stack trace; here only its first line is told.
                Tell("exception", cause.GetType().Name + ": " + cause.Message + " " + cause.StackTrace?.Split('\n')[0].Trim());
            }
        }

        internal static void Tell(string tag, string text)
        {
            string line = "[" + tag + "] " + text;
            Told.Add(line);
            Console.WriteLine(line);
        }
    }
}
