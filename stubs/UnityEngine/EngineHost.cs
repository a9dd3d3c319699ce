// Stand-in for the Unity engine: the host side that takes the player loop's place. It registers and
// loads scenes, runs frames (scheduled actions, Start, Update, coroutines, OnGUI, Destroy at frame
// end), finishes web requests, presses GUI buttons, sends pause/quit, and prints every log line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Each Frame moves engine time on by exactly this step, however much wall-clock time
        /// passes, so Time is frames × 0.05 (100 frames give 5.0). The engine instead reports the
        /// real time that has passed.
        /// </summary>
        public const float FrameStep = 0.05f;
        const double Eps = 1e-4;

        static readonly object printLock = new object();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<KeyValuePair<int, AsyncOperation>> sceneLoads = new List<KeyValuePair<int, AsyncOperation>>();
        static readonly List<Action> scheduled = new List<Action>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static long frames;
        static string guiPress;
        static bool guiDrawn;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<UnityWebRequest> requests = new List<UnityWebRequest>();
        internal static bool building;

        public static readonly HashSet<string> GrantedPermissions = new HashSet<string>();

        public static event Action<string> Printed;

        public static void Print(string line)
        {
            lock (printLock)
            {
                Console.Out.WriteLine(line);
                Printed?.Invoke(line);
            }
        }

        public static float Time => (float)Now;
        internal static double Now => frames * (double)FrameStep;
        internal static long FrameCount => frames;

        public static bool Busy => requests.Count > 0 || scheduled.Count > 0 || sceneLoads.Count > 0;

        public static void RegisterScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static void LoadScene(int index) { RequestLoad(index); }

        public static void LoadScene(string name) { RequestLoad(name); }

        internal static AsyncOperation RequestLoad(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Print("ERROR: Scene with build index: " + index + " couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation();
            sceneLoads.Add(new KeyValuePair<int, AsyncOperation>(index, op));
            return op;
        }

        internal static AsyncOperation RequestLoad(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0)
            {
                Print("ERROR: Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            return RequestLoad(index);
        }

        public static void Schedule(Action a) { scheduled.Add(a); }

        public static bool NoFill(string codeId)
        {
            string list = Environment.GetEnvironmentVariable("STANDIN_NOFILL") ?? "";
            return list.Split(',').Select(s => s.Trim()).Contains(codeId);
        }

        public static GameObject MakePrefab(GameObject go)
        {
            go.transform.Detach();
            go.asset = true;
            return go;
        }

        public static IEnumerable<GameObject> Objects
        {
            get
            {
                var list = new List<GameObject>();
                foreach (GameObject root in roots) Collect(root, list);
                return list;
            }
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, list);
        }

        /// <summary>Components of that type's simple name in scene order: active and enabled ones, or all with includeInactive.</summary>
        public static List<Component> FindActive(string typeName, bool includeInactive = false)
        {
            if (includeInactive) return Objects.SelectMany(go => go.components).Where(c => c.GetType().Name == typeName).ToList();
            return Objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components)
                .Where(c => c.GetType().Name == typeName && (!(c is Behaviour b) || b.enabled))
                .ToList();
        }

        public static bool PressGui(string label)
        {
            guiPress = label;
            guiDrawn = false;
            Frame();
            guiPress = null;
            return guiDrawn;
        }

        internal static bool GuiButton(string label)
        {
            if (label != guiPress) return false;
            bool first = !guiDrawn;
            guiDrawn = true;
            return first;
        }

        internal static bool paused;

        public static void Pause(bool paused)
        {
            EngineHost.paused = paused;
            foreach (MonoBehaviour mb in Live()) Call(mb, "OnApplicationPause", paused);
            foreach (MonoBehaviour mb in Live()) Call(mb, "OnApplicationFocus", !paused);
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in Live()) Call(mb, "OnApplicationQuit");
        }

        public static void Wait(float seconds)
        {
            double target = Now + seconds;
            while (Now < target - Eps || Busy)
            {
                if (Now > target + 600)
                {
                    Print("EngineHost.Wait: still busy 600 s after the wait ended; giving up");
                    return;
                }
                Frame();
            }
        }

        public static void Frame()
        {
            frames++;

            var loads = sceneLoads.ToList();
            sceneLoads.Clear();
            foreach (var load in loads)
            {
                BuildScene(load.Key);
                load.Value.isDone = true;
            }

            if (requests.Count > 0 && !requests.Any(r => r.task.IsCompleted))
                Task.WaitAny(requests.Select(r => (Task)r.task).ToArray(), 30000);
            foreach (UnityWebRequest r in requests.Where(r => r.task.IsCompleted).ToList())
            {
                requests.Remove(r);
                r.Complete();
            }

            var now = scheduled.ToList();
            scheduled.Clear();
            foreach (Action a in now)
            {
                try { a(); }
                catch (Exception e) { Report(e); }
            }

            foreach (MonoBehaviour mb in Live().Where(mb => !mb.started).ToList())
            {
                if (!IsLive(mb) || mb.started) continue;
                mb.started = true;
                if (Call(mb, "Start") is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
            }
            foreach (MonoBehaviour mb in Live().Where(mb => mb.started).ToList())
                if (IsLive(mb)) Call(mb, "Update");
            foreach (Coroutine c in coroutines.ToList())
                if (c.Ready()) c.Step();
            foreach (MonoBehaviour mb in Live().ToList())
                if (IsLive(mb)) Call(mb, "OnGUI");

            var dead = toDestroy.ToList();
            toDestroy.Clear();
            foreach (Object o in dead) DestroyNow(o);
        }

        public static void Reset()
        {
            // Every object goes as at a scene unload (OnDestroy), so listeners they registered go too.
            foreach (GameObject root in roots.ToList()) DestroyNow(root);
            scenes.Clear();
            sceneLoads.Clear();
            scheduled.Clear();
            toDestroy.Clear();
            roots.Clear();
            coroutines.Clear();
            requests.Clear();
            GrantedPermissions.Clear();
            PlayerPrefs.values.Clear();
            Debug.unityLogger.logEnabled = true;
            building = false;
            paused = false;
            guiPress = null;
            frames = 0;
        }

        static void BuildScene(int index)
        {
            foreach (GameObject root in roots.ToList())
                if (!root.dontDestroy) DestroyNow(root);
            building = true;
            try { scenes[index].Value(); }
            catch (Exception e) { Report(e); }
            finally { building = false; }
            foreach (GameObject root in roots.ToList())
                if (root.activeSelf) Activate(root);
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return Objects.SelectMany(go => go.components).OfType<MonoBehaviour>().Where(IsLive);
        }

        static bool IsLive(MonoBehaviour mb)
        {
            return mb.awoken && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        /// <summary>Awake and OnEnable for a game object that has become active (and its active children).</summary>
        internal static void Activate(GameObject go)
        {
            if (building || go.destroyed || go.IsAsset || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb) Wake(mb);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            GameObject go = mb.gameObject;
            if (building || mb.destroyed || go.IsAsset || !go.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnabled && go.activeInHierarchy && !mb.destroyed)
            {
                mb.onEnabled = true;
                Call(mb, "OnEnable");
            }
        }

        /// <summary>OnDisable and coroutines stopped for a game object that has become inactive (and its children).</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    Disable(mb);
                }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnabled) return;
            mb.onEnabled = false;
            Call(mb, "OnDisable");
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == mb).ToList()) c.Stop();
        }

        internal static void DestroyLater(Object o)
        {
            if (o != null && !toDestroy.Contains(o)) toDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                TearDown(go);
                go.transform.Detach();
            }
            else if (o is Component c && !(c is Transform))
            {
                c.gameObject.components.Remove(c);
                TearDown(c);
            }
        }

        static void TearDown(GameObject go)
        {
            foreach (Component c in go.components.ToList()) TearDown(c);
            foreach (Transform child in go.transform.children.ToList()) TearDown(child.gameObject);
            go.destroyed = true;
        }

        static void TearDown(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                Disable(mb);
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>Calls a lifecycle method (private or public, in the class or its bases) if the behaviour has one.</summary>
        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(mb, m.GetParameters().Length == args.Length ? args : null); }
            catch (Exception e) { Report(e); return null; }
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            methods[key] = found;
            return found;
        }

        /// <summary>Prints an exception as the engine logs an uncaught one; the frame goes on.</summary>
        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            // Only the exception's type name and message are printed, with no stack trace, whereas
            // the engine's log of an uncaught exception includes one.
            Print("ERROR: " + e.GetType().Name + ": " + e.Message);
        }
    }
}
