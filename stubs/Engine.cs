// Stands in for the Unity player loop: scene loading, messages, frames of simulated time, coroutines,
// Destroy, input device state and a text renderer (Describe) in place of the real one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every Step advances unscaled time by exactly this amount, so a frame always lasts 1/60 s
        /// here, while Unity's frame time varies with real time.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        internal static double scaledTime, unscaledTime;
        public static int Frame { get; private set; }
        public static bool Quit { get; internal set; }
        public static int Scene { get; private set; } = -1;
        public static string PersistentDataPath = ".";
        public static Vector2 MousePosition;

        private static readonly Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(Object target, double at)> destroyQueue = new List<(Object, double)>();
        private static readonly HashSet<string> buttonsDown = new HashSet<string>(), buttonsBefore = new HashSet<string>();
        internal static readonly List<InputSystem.InputAction> enabledActions = new List<InputSystem.InputAction>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool building;
        private static int pendingScene = -1;

        // A fresh start of the program: no objects, assets, coroutines, pressed buttons or enabled actions.
        public static void Reset()
        {
            Unload();
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            buttonsDown.Clear();
            buttonsBefore.Clear();
            enabledActions.Clear();
            Quit = false;
            MousePosition = Vector2.zero;
            Scene = pendingScene = -1;
            Time.timeScale = 1f;
        }

        public static void RegisterScene(int index, Action builder) => sceneBuilders[index] = builder;

        // Runs a block that makes scene objects, prefabs and assets without sending them messages,
        // then wakes the live scene objects, as a scene load does.
        public static void Build(Action build)
        {
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in Objects().Where(go => go.transform.parent == null).ToList())
            {
                Awaken(go);
            }
        }

        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        // Makes an asset as the asset loader does: its serialized fields are filled before its OnEnable.
        public static T LoadAsset<T>(Action<T> fill) where T : ScriptableObject
        {
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = typeof(T).Name;
            fill(asset);
            Send(asset, "OnEnable");
            return asset;
        }

        public static void LoadScene(int index)
        {
            Unload();
            Scene = index;
            Build(sceneBuilders[index]);
        }

        private static void Unload()
        {
            foreach (GameObject go in Objects().Where(go => go.transform.parent == null).ToList())
            {
                Teardown(go);
            }
            destroyQueue.Clear();
            coroutines.Clear();
        }

        internal static void RequestScene(int index) => pendingScene = index;

        public static void SetButton(string path, bool down)
        {
            if (down)
            {
                buttonsDown.Add(path);
            }
            else
            {
                buttonsDown.Remove(path);
                buttonsBefore.Remove(path);
            }
        }

        internal static bool IsDown(string path) => buttonsDown.Contains(path);

        public static IEnumerable<GameObject> Objects() => objects.Where(go => !go.destroyed && !go.IsPrefab);

        public static GameObject FindActive(string name, int nth = 1) => Objects().Where(go => go.name == name && go.activeInHierarchy).ElementAtOrDefault(nth - 1);

        internal static void Register(GameObject go) => objects.Add(go);

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !Quit; i++)
            {
                Step();
            }
        }

        // One frame; pointer events (the EventSystem's part) are handed in and run before Update.
        public static void Step(Action pointerEvents = null)
        {
            Frame++;
            unscaledTime += FrameTime;
            scaledTime += Time.deltaTime;
            DispatchInput();
            RunStarts();
            // FixedUpdate and the physics step run exactly once per frame whenever time is not
            // paused, unlike Unity, which runs them on a separate fixed timestep and so may run
            // them zero or several times in one frame.
            if (Time.timeScale > 0)
            {
                SendAll("FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            RunStarts();
            try
            {
                pointerEvents?.Invoke();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            SendAll("Update");
            foreach (Animator animator in Live<Animator>())
            {
                animator.Advance(Time.deltaTime);
            }
            RunCoroutines();
            ProcessDestroys();
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
        }

        internal static IEnumerable<T> Live<T>() where T : Component =>
            Objects().Where(go => go.activeInHierarchy && !go.dying).SelectMany(go => go.components.OfType<T>()).ToList();

        private static void DispatchInput()
        {
            var pressed = buttonsDown.Except(buttonsBefore).ToList();
            buttonsBefore.Clear();
            buttonsBefore.UnionWith(buttonsDown);
            foreach (InputSystem.InputAction action in enabledActions.ToList())
            {
                if (pressed.Any(action.IsBoundTo))
                {
                    action.Raise();
                }
            }
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                if (behaviour.awoken && !behaviour.started && behaviour.enabled && !behaviour.dying)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
        }

        private static void SendAll(string message)
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                if (behaviour.started && behaviour.enabled && !behaviour.dying)
                {
                    Send(behaviour, message);
                }
            }
        }

        // Calls a message by name on the most derived declaration, whatever its access.
        public static void Send(object target, string message, object argument = null)
        {
            int arity = argument == null ? 0 : 1;
            var key = (target.GetType(), message, arity);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = target.GetType(); method == null && type != null && type.Assembly != typeof(Engine).Assembly; type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == arity);
                }
                messages[key] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, arity == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine($"{e.InnerException.GetType().Name} in {target.GetType().Name}.{message}: {e.InnerException.Message}\n{e.InnerException.StackTrace}");
            }
        }

        // Sends a message to every script on the object (SendMessage, animation events, physics messages).
        internal static void SendToObject(GameObject go, string message, object argument = null)
        {
            if (go.dying)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!behaviour.dying && behaviour.awoken)
                {
                    Send(behaviour, message, argument);
                }
            }
        }

        internal static void AwakeComponent(Component component)
        {
            if (component is MonoBehaviour behaviour && !building)
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
                if (behaviour.enabled && !behaviour.onEnableCalled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.onEnableCalled = true;
                    Send(behaviour, "OnEnable");
                }
            }
        }

        // Awake and OnEnable for each active object of a hierarchy, parents first.
        internal static void Awaken(GameObject root)
        {
            if (building || root.IsPrefab)
            {
                return;
            }
            foreach (GameObject go in root.transform.Subtree().ToList())
            {
                if (go.activeInHierarchy)
                {
                    go.awake = true;
                    foreach (Component component in go.components.ToList())
                    {
                        AwakeComponent(component);
                    }
                }
            }
        }

        internal static void Deactivate(GameObject root)
        {
            if (!root.activeInHierarchy)
            {
                return;
            }
            foreach (GameObject go in root.transform.Subtree().Where(go => go.activeInHierarchy).ToList())
            {
                foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>())
                {
                    Disable(behaviour);
                }
            }
        }

        private static void Disable(MonoBehaviour behaviour)
        {
            StopCoroutines(behaviour);
            if (behaviour.onEnableCalled)
            {
                behaviour.onEnableCalled = false;
                Send(behaviour, "OnDisable");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in coroutines.Where(c => c.owner == (object)owner))
            {
                coroutine.stopped = true;
            }
        }

        private static void Resume(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.routine.MoveNext())
                {
                    coroutine.stopped = true;
                    return;
                }
            }
            catch (Exception e)
            {
                coroutine.stopped = true;
                Console.Error.WriteLine($"{e.GetType().Name} in a coroutine of {coroutine.owner.GetType().Name}: {e.Message}\n{e.StackTrace}");
                return;
            }
            int frame = Frame;
            double scaledAt = scaledTime, realAt = unscaledTime;
            switch (coroutine.routine.Current)
            {
                case WaitForSeconds wait:
                    coroutine.ready = () => scaledTime >= scaledAt + wait.seconds - 1e-6;
                    break;
                case WaitForSecondsRealtime wait:
                    coroutine.ready = () => unscaledTime >= realAt + wait.seconds - 1e-6;
                    break;
                // Any other yielded value, including a Coroutine returned by StartCoroutine,
                // resumes the routine on the next frame, while Unity waits for a yielded Coroutine
                // to finish before resuming.
                default:
                    coroutine.ready = () => Frame > frame;
                    break;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                MonoBehaviour owner = coroutine.owner;
                if (coroutine.stopped || owner.destroyed || owner.dying || !owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(coroutine);
                }
                else if (coroutine.ready())
                {
                    Resume(coroutine);
                }
            }
        }

        internal static void Destroy(Object target, float delay)
        {
            if (target is null || target.destroyed)
            {
                return;
            }
            destroyQueue.Add((target, scaledTime + delay));
            if (delay <= 0)
            {
                MarkDying(target);
            }
        }

        private static void MarkDying(Object target)
        {
            target.dying = true;
            if (target is GameObject go)
            {
                foreach (GameObject child in go.transform.Subtree())
                {
                    child.dying = true;
                }
            }
        }

        private static void ProcessDestroys()
        {
            foreach (var entry in destroyQueue.Where(e => e.at <= scaledTime + 1e-6).ToList())
            {
                destroyQueue.Remove(entry);
                Teardown(entry.target);
            }
        }

        private static void Teardown(Object target)
        {
            if (target.destroyed)
            {
                return;
            }
            if (target is GameObject root)
            {
                var tree = root.transform.Subtree().ToList();
                root.transform.SetParent(null);
                foreach (GameObject go in tree)
                {
                    foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>())
                    {
                        Disable(behaviour);
                        if (behaviour.awoken)
                        {
                            Send(behaviour, "OnDestroy");
                        }
                    }
                }
                foreach (GameObject go in tree)
                {
                    go.destroyed = true;
                    go.components.ForEach(c => c.destroyed = true);
                    objects.Remove(go);
                }
            }
            else if (target is Component component)
            {
                if (component is MonoBehaviour behaviour)
                {
                    Disable(behaviour);
                    Send(behaviour, "OnDestroy");
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            target.destroyed = true;
        }

        // What a player would see, as text: objects that are drawn, texts, bars and images.
        public static string Describe()
        {
            var screen = new StringBuilder();
            foreach (GameObject go in Objects().Where(go => go.activeInHierarchy && !(go.GetComponentInParent<CanvasGroup>()?.alpha <= 0)))
            {
                foreach (Component component in go.components)
                {
                    string line = component switch
                    {
                        SpriteRenderer r when r.enabled && (r.isVisible || Camera.main == null) => $"{go.name} at {go.transform.position}",
                        TMPro.TMP_Text t when t.enabled && t.alpha > 0 && !string.IsNullOrEmpty(t.text) =>
                            $"text {go.name}: \"{t.text}\"" + (t.color == Color.white ? "" : $" {t.color}"),
                        UI.Slider s => $"bar {(go.transform.root.name == "Canvas" ? "" : go.transform.root.name + "/")}{go.name}: {s.value:0.#}/{s.maxValue:0.#}",
                        UI.Image i when i.enabled && i.sprite != null => $"image {go.name}: {i.sprite.name}",
                        _ => null
                    };
                    if (line != null)
                    {
                        screen.AppendLine(line);
                    }
                }
            }
            return screen.ToString();
        }
    }
}
