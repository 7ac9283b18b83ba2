// Stand-in for the Unity player itself (not Unity's API): the host registers scene builders, loads
// the first scene and runs frames at a fixed step; this file sends the lifecycle messages, runs
// coroutines and timers, and applies Destroy and LoadScene at the end of each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
    public static class Host
    {
        // Tolerance for due times, so a frame that lands on a due time counts despite float steps.
        private const double Epsilon = 1e-5;

        private static readonly List<(double Due, int Frame, Action Run)> _timers = new List<(double Due, int Frame, Action Run)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static bool _building;
        private static int _frame;

        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        internal static string SceneName = "";
        internal static string SceneToLoad;
        // Scaled time, kept in double so that many small steps do not drift.
        internal static double Now;

        public static float Step = 0.02f;

        public static bool QuitRequested { get; internal set; }

        public static string PlayerPrefsPath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData,
            Environment.SpecialFolderOption.DoNotVerify), "UnityStandIn", "PlayerPrefs.json");

        public static void RegisterScene(string name, Action build)
        {
            Scenes[name] = build;
        }

        // The assets Resources.LoadAll(path) returns.
        public static void RegisterResources(string path, params Object[] assets)
        {
            Resources.Assets[path] = assets.ToList();
        }

        // Builds a prefab asset: build's hierarchy is kept out of the scene, so it gets no Awake or
        // other message, is not found, and survives scene loads; Instantiate copies it into the scene.
        public static GameObject Prefab(Func<GameObject> build)
        {
            var building = _building;
            _building = true;
            var root = build();
            _building = building;
            foreach (var go in SubTree(root))
            {
                go._asset = true;
                Objects.Remove(go);
            }
            return root;
        }

        // Builds the scene now: every object, then Awake on the active ones, then Start.
        public static void LoadFirstScene(string name)
        {
            Load(name);
        }

        public static void Frame()
        {
            _frame++;
            Time.deltaTime = Step * Time.timeScale;
            Now += Time.deltaTime;
            Time.time = (float)Now;
            StartAll();
            Send("Update");
            bool Ready((double Due, int Frame, Action Run) t) => t.Frame < _frame && t.Due <= Now + Epsilon;
            var ready = _timers.Where(Ready).OrderBy(t => t.Due).ToList();
            _timers.RemoveAll(Ready);
            ready.ForEach(t => t.Run());
            Send("LateUpdate");
            var destroyed = PendingDestroy.ToList();
            PendingDestroy.Clear();
            destroyed.ForEach(DestroyNow);
            if (SceneToLoad != null)
            {
                Load(SceneToLoad);
            }
            Input.EndFrame();
            CrossPlatformInputManager.EndFrame();
        }

        // Frames until that much unscaled time has passed, or until Application.Quit.
        public static void Run(float seconds)
        {
            for (var n = Math.Ceiling(seconds / Step - 0.001f); n > 0 && !QuitRequested; n--)
            {
                Frame();
            }
        }

        // For tests: destroys every scene object now and resets time and input; scenes stay registered.
        public static void Reset()
        {
            Clear();
            _building = false;
            _frame = 0;
            Now = 0;
            SceneName = "";
            SceneToLoad = null;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Input.EndFrame();
            CrossPlatformInputManager.Reset();
            QuitRequested = false;
        }

        // Runs the action after scaledDelay, unless the owner is then destroyed or inactive.
        internal static void Schedule(Component owner, float scaledDelay, Action action)
        {
            At(Now + scaledDelay, () =>
            {
                if (owner && owner.gameObject.activeInHierarchy)
                {
                    action();
                }
            });
        }

        // Runs in the timer pass of the first later frame whose scaled time reaches due.
        internal static void At(double due, Action run)
        {
            _timers.Add((due, _frame, run));
        }

        internal static void Resume(Coroutine coroutine)
        {
            if (coroutine.Stopped || !coroutine.Owner || !coroutine.Owner.gameObject.activeInHierarchy
                || !coroutine.Routine.MoveNext())
            {
                coroutine.Stopped = true;
                Coroutines.Remove(coroutine);
                return;
            }
            var wait = coroutine.Routine.Current as WaitForSeconds;
            At(Now + (wait?.Seconds ?? 0f), () => Resume(coroutine));
        }

        // Calls a message method, private too, found on the class or its bases.
        internal static object Call(MonoBehaviour target, string methodName, object value = null)
        {
            var type = target.GetType();
            if (!_methods.TryGetValue((type, methodName), out var method))
            {
                var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(flags).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                }
                _methods[(type, methodName)] = method;
            }
            var args = method?.GetParameters().Length == 1 ? new[] { value } : null;
            return method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // Deactivation ends the coroutines of the objects now inactive; activation runs the Awake
        // of those not yet awoken.
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (wasActive)
            {
                Coroutines.Where(c => !c.Owner.gameObject.activeInHierarchy).ToList().ForEach(c => c.Stopped = true);
            }
            else
            {
                AwakeAll(SubTree(go));
            }
        }

        // While a scene is built, Awake waits until every object exists.
        internal static void AwakeAll(IEnumerable<GameObject> objects)
        {
            if (_building)
            {
                return;
            }
            foreach (var go in objects.ToList())
            {
                foreach (var behaviour in go._components.OfType<MonoBehaviour>().ToList())
                {
                    if (!behaviour._awoken && !go._asset && !go._destroyed && go.activeInHierarchy)
                    {
                        behaviour._awoken = true;
                        Call(behaviour, "Awake");
                    }
                }
            }
        }

        internal static List<GameObject> SubTree(GameObject go)
        {
            var list = new List<GameObject> { go };
            foreach (var child in go.transform._children)
            {
                list.AddRange(SubTree(child.gameObject));
            }
            return list;
        }

        private static void Load(string name)
        {
            Clear();
            SceneName = name;
            SceneToLoad = null;
            _building = true;
            Scenes[name]();
            _building = false;
            AwakeAll(Objects);
            StartAll();
        }

        // Start runs before a behaviour's first Update, once it is awake, enabled and active.
        private static void StartAll()
        {
            foreach (var behaviour in Behaviours().Where(b => b._awoken && !b._started && Runs(b)))
            {
                behaviour._started = true;
                if (Call(behaviour, "Start") is IEnumerator routine)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
        }

        private static void Send(string message)
        {
            foreach (var behaviour in Behaviours().Where(b => b._started && Runs(b)))
            {
                Call(behaviour, message);
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return Objects.ToList().SelectMany(go => go._components.OfType<MonoBehaviour>()).ToList();
        }

        private static bool Runs(MonoBehaviour behaviour)
        {
            return !behaviour._destroyed && behaviour.isActiveAndEnabled;
        }

        private static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform._parent?._children.Remove(go.transform);
                foreach (var x in SubTree(go))
                {
                    Kill(x);
                    Objects.Remove(x);
                }
            }
            else if (obj is Component component)
            {
                component.gameObject._components.Remove(component);
            }
            obj._destroyed = true;
        }

        private static void Clear()
        {
            Objects.ForEach(Kill);
            Objects.Clear();
            Coroutines.Clear();
            PendingDestroy.Clear();
            _timers.Clear();
        }

        private static void Kill(GameObject go)
        {
            go._destroyed = true;
            go._components.ForEach(c => c._destroyed = true);
        }
    }
}
