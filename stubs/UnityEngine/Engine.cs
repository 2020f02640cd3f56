// Stand-in for the Unity engine: the player loop and the host's controls. It runs frames of 0.02 s of
// game time (Start, FixedUpdate, trigger messages, Update, coroutines, invokes, destroys, scene loads),
// loads the scenes and prefabs that the host sets up in code, and holds the host's input.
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
        /// <summary>
        /// Every Frame adds this fixed 0.02 s times Time.timeScale to game time, whatever the real
        /// time taken; Unity measures the real frame time instead.
        /// </summary>
        private const float FRAME = 0.02f;
        private const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                         BindingFlags.DeclaredOnly;

        private class Repeating
        {
            public MonoBehaviour owner;
            public string methodName;
            public double due;
            public float rate;
            public bool cancelled;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly List<Repeating> repeating = new List<Repeating>();
        private static readonly List<Object> doomed = new List<Object>();
        private static readonly List<Action> later = new List<Action>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static AsyncOperation loading;
        private static string sceneToLoad;
        internal static double now;

        /// <summary>The scene loaded last.</summary>
        public static string Scene { get; private set; }

        /// <summary>The objects of the scene, active or not.</summary>
        public static IEnumerable<GameObject> Objects => objects.ToList();

        /// <summary>The file that keeps PlayerPrefs.</summary>
        public static string PlayerPrefsFile
        {
            get => PlayerPrefs.file;
            set
            {
                PlayerPrefs.file = value;
                PlayerPrefs.values = null;
            }
        }

        public static void RegisterScene(string name, Action setUp) => scenes[name] = setUp;

        /// <summary>A new object that is not in the scene, found by Resources.Load(path).</summary>
        public static GameObject RegisterPrefab(string path)
        {
            GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1)) { prefab = true };
            objects.Remove(prefab);
            prefabs[path] = prefab;
            return prefab;
        }

        /// <summary>Leaves the objects kept by DontDestroyOnLoad and sets the scene up.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject o in objects.Where(o => !o.transform.Root().gameObject.keep).ToList())
            {
                Remove(o);
            }
            Scene = name;
            Debug.Log("[scene] " + name);
            scenes[name]();
        }

        public static void HoldAxis(string name, float value) => Input.axes[name] = value;

        public static void PressKey(string name) => Input.keys.Add(name);

        public static void Tap(float x, float y)
        {
            Input.tapped = true;
            Input.mousePosition = new Vector3(x, y, 0);
        }

        /// <summary>Sends OnApplicationQuit to every script.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                Message(behaviour, "OnApplicationQuit", new object[0]);
            }
        }

        /// <summary>Clears the scene, the registrations, time and input.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToList())
            {
                Remove(o);
            }
            later.Clear();
            prefabs.Clear();
            scenes.Clear();
            toStart.Clear();
            routines.Clear();
            repeating.Clear();
            doomed.Clear();
            touching.Clear();
            Input.axes.Clear();
            Input.keys.Clear();
            Input.tapped = false;
            loading = null;
            sceneToLoad = null;
            Scene = null;
            now = 0;
            Time.timeScale = 1;
            Application.targetFrameRate = -1;
        }

        public static void Frame()
        {
            Time.deltaTime = FRAME * Time.timeScale;
            now += Time.deltaTime;
            foreach (MonoBehaviour behaviour in toStart.ToList())
            {
                if (!behaviour)
                {
                    toStart.Remove(behaviour);
                }
                else if (Live(behaviour))
                {
                    toStart.Remove(behaviour);
                    behaviour.started = true;
                    Message(behaviour, "Start", new object[0]);
                }
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs at most once per frame here, and not at all while timeScale is
                // 0; Unity may run it zero or several times in one frame to keep its fixed step.
                ForEachStarted("FixedUpdate");
            }
            Triggers();
            ForEachStarted("Update");
            foreach (Coroutine routine in routines.ToList())
            {
                if (!Live(routine.owner))
                {
                    routine.done = true;
                }
                else if (routine.waitFor is WaitForSeconds ? now + 1e-6 >= routine.resumeAt
                         : !(routine.waitFor is AsyncOperation operation) || operation.isDone)
                {
                    Step(routine);
                }
            }
            routines.RemoveAll(routine => routine.done);
            foreach (Repeating call in repeating.ToList())
            {
                if (!Live(call.owner))
                {
                    call.cancelled = true;
                }
                while (!call.cancelled && now + 1e-6 >= call.due)
                {
                    call.due += call.rate;
                    Message(call.owner, call.methodName, new object[0]);
                }
            }
            repeating.RemoveAll(call => call.cancelled);
            foreach (Action action in later.ToList())
            {
                later.Remove(action);
                action();
            }
            foreach (Object o in doomed.ToList())
            {
                if (o is GameObject gameObject)
                {
                    Remove(gameObject);
                }
                else if (o is Component component)
                {
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                }
            }
            doomed.Clear();
            Input.keys.Clear();
            Input.tapped = false;
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
                loading.isDone = true;
            }
        }

        /// <summary>Runs an action after the scripts of the next frame (an SDK's callback).</summary>
        internal static void Later(Action action) => later.Add(action);

        internal static AsyncOperation RequestScene(string name)
        {
            sceneToLoad = name;
            loading = new AsyncOperation();
            return loading;
        }

        internal static Transform Root(this Transform t) => t.parent is null ? t : t.parent.Root();

        private static bool Live(MonoBehaviour behaviour) =>
            behaviour && behaviour.gameObject.activeInHierarchy && !behaviour.gameObject.prefab;

        private static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList());

        private static void ForEachStarted(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && behaviour.enabled && Live(behaviour))
                {
                    Message(behaviour, message, new object[0]);
                }
            }
        }

        private static void Remove(GameObject o)
        {
            foreach (Transform child in o.transform.children.ToList())
            {
                Remove(child.gameObject);
            }
            o.destroyed = true;
            o.transform.parent = null;
            objects.Remove(o);
        }

        internal static void Doom(Object o) => doomed.Add(o);

        internal static void Awaken(Component component)
        {
            if (component is MonoBehaviour behaviour && component.gameObject.activeInHierarchy)
            {
                toStart.Add(behaviour);
                Message(behaviour, "Awake", new object[0]);
            }
        }

        internal static GameObject Clone(GameObject original, Vector3? position)
        {
            List<Component> fresh = new List<Component>();
            GameObject copy = Copy(original, null, fresh);
            copy.name = original.name + "(Clone)";
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
            }
            fresh.ForEach(Awaken);
            return copy;
        }

        private static GameObject Copy(GameObject original, Transform parent, List<Component> fresh)
        {
            GameObject copy = new GameObject(original.name)
                { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component made = (Component)Activator.CreateInstance(component.GetType());
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    field.SetValue(made, field.GetValue(component));
                }
                copy.Attach(made);
                fresh.Add(made);
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, fresh);
            }
            return copy;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethods(ANY).FirstOrDefault(m => m.Name == name);
                }
                methods[(type, name)] = method;
            }
            return method;
        }

        internal static object Call(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args.Take(method.GetParameters().Length).ToArray());
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static bool Message(MonoBehaviour behaviour, string name, object[] args)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), name);
            if (method == null)
            {
                return false;
            }
            if (Call(method, behaviour, args) is IEnumerator routine)
            {
                Run(behaviour, routine, name);
            }
            return true;
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine, methodName = name };
            routines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutine.done = true;
                return;
            }
            coroutine.waitFor = coroutine.routine.Current;
            if (coroutine.waitFor is WaitForSeconds wait)
            {
                coroutine.resumeAt = now + wait.seconds;
            }
        }

        internal static void StopRoutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine routine in routines.Where(r => r.owner == owner && r.methodName == name))
            {
                routine.done = true;
            }
        }

        internal static void Repeat(MonoBehaviour owner, string name, float time, float rate) =>
            repeating.Add(new Repeating { owner = owner, methodName = name, due = now + time, rate = rate });

        internal static void CancelRepeat(MonoBehaviour owner, string name)
        {
            foreach (Repeating call in repeating.Where(r => r.owner == owner && r.methodName == name))
            {
                call.cancelled = true;
            }
        }

        internal static IEnumerable<BoxCollider2D> Colliders() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider2D>())
                .Where(c => c.enabled);

        /// <summary>
        /// Any enabled box pair on active objects gets trigger messages when at least one box is a
        /// trigger, with no Rigidbody2D needed, unlike Unity, which sends them only when one of the
        /// pair has a Rigidbody2D.
        /// </summary>
        private static void Triggers()
        {
            List<BoxCollider2D> all = Colliders().ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = 0; all[i].isTrigger && j < all.Count; j++)
                {
                    if ((!all[j].isTrigger || j > i) && all[i].Overlaps(all[j]))
                    {
                        now.Add((all[i], all[j]));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                string message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Touch(a, b, message);
                if (message == "OnTriggerEnter2D")
                {
                    Touch(a, b, "OnTriggerStay2D");
                }
            }
            // Pairs that stopped overlapping are simply dropped from the set; this stub never
            // sends OnTriggerExit2D, which Unity sends when a touching pair separates.
            touching = now;
        }

        private static void Touch(Collider2D a, Collider2D b, string message)
        {
            foreach ((Collider2D self, Collider2D other) in new[] { (a, b), (b, a) })
            {
                foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (Live(behaviour))
                    {
                        Message(behaviour, message, new object[] { other });
                    }
                }
            }
        }
    }
}
