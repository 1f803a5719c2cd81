// Stand-in for the Unity engine's player loop: the host registers scenes, starts the engine and
// steps frames of fixed game time; callbacks, Invoke, coroutines, physics, destroys and scene loads
// run in Unity's order. Also SceneManager, Coroutine, WaitForEndOfFrame and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: start on a scene, then step frames.</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal class Pending { public MonoBehaviour owner; public string method; public float time; }

        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Pending> invokes = new List<Pending>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string activeScene = "";
        internal static string pendingScene;
        internal static AsyncOperation pendingAsync;
        internal static bool building;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int fixedSteps;

        /// <summary>The scene's root objects, those kept across loads included.</summary>
        public static IReadOnlyList<GameObject> Roots => roots;

        /// <summary>Runs the RuntimeInitializeOnLoadMethod methods, then loads the first scene.</summary>
        public static void Start(string firstScene)
        {
            string engine = typeof(Engine).Assembly.GetName().Name;
            var seen = new HashSet<string>();
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic));
            while (queue.Count > 0)
            {
                var assembly = queue.Dequeue();
                if (!seen.Add(assembly.GetName().Name)) continue;
                var references = assembly.GetReferencedAssemblies();
                foreach (var r in references)
                    if (!seen.Contains(r.Name) && !r.Name.StartsWith("System") && !r.Name.StartsWith("Microsoft") && r.Name != "netstandard")
                        try { queue.Enqueue(Assembly.Load(r)); } catch (Exception) { }
                if (!references.Any(a => a.Name == engine)) continue;
                foreach (var type in assembly.GetTypes())
                    foreach (var m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == RuntimeInitializeLoadType.BeforeSceneLoad)
                            m.Invoke(null, null);
            }
            Load(firstScene);
        }

        /// <summary>Steps game time by whole frames until at least this many seconds have passed.</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-3); n > 0; n--) Step();
        }

        /// <summary>One frame of 1/60 s of game time.</summary>
        public static void Step()
        {
            Time.frameCount++;
            float now = Time.frameCount * FrameTime;
            while ((fixedSteps + 1) * Time.fixedDeltaTime <= now + 1e-5f)
            {
                fixedSteps++;
                Time.time = fixedSteps * Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.time = now;
            Time.deltaTime = FrameTime;
            StartPending();
            CallAll("Update");
            foreach (var c in coroutines.ToList())
                if (!(c.wait is WaitForEndOfFrame) && c.frame != Time.frameCount) c.Advance();
            foreach (var p in invokes.Where(p => p.time <= Time.time + 1e-5f).ToList())
            {
                invokes.Remove(p);
                if (p.owner) Call(p.owner, p.method);
            }
            // Call finds only a parameterless OnAnimatorIK, so a handler taking Unity's int
            // layerIndex argument is never called in this stub.
            foreach (var c in Live().Where(c => c.GetComponent<Animator>() is Animator a && a.enabled).ToList())
                Call(c, "OnAnimatorIK");
            CallAll("LateUpdate");
            foreach (var g in Live().OfType<UI.Graphic>().ToList()) g.Rebuild();
            GUI.labels.Clear();
            Event.current = new Event { type = EventType.Repaint };
            CallAll("OnGUI");
            foreach (var c in coroutines.Where(c => c.wait is WaitForEndOfFrame).ToList()) c.Advance();
            foreach (var o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            coroutines.RemoveAll(c => c.done);
            components.RemoveAll(c => c.destroyed);
            if (pendingAsync != null && pendingAsync.allowSceneActivation)
            {
                var op = pendingAsync;
                pendingAsync = null;
                Load(op.sceneName);
                op.progress = 1;
                op.isDone = true;
            }
            else if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                Load(name);
            }
        }

        static IEnumerable<MonoBehaviour> Live() =>
            components.OfType<MonoBehaviour>().Where(c => !c.destroyed && c.awoken && c.enabled && c.gameObject.activeInHierarchy);

        /// <summary>Calls the method on each live, started behaviour that is still live when its turn comes.</summary>
        static void CallAll(string name)
        {
            foreach (var c in Live().Where(c => c.started).ToList())
                if (!c.destroyed && c.enabled && c.gameObject.activeInHierarchy) Call(c, name);
        }

        static void StartPending()
        {
            List<MonoBehaviour> waiting;
            while ((waiting = Live().Where(c => !c.started).ToList()).Count > 0)
                foreach (var c in waiting)
                {
                    c.started = true;
                    Call(c, "Start");
                }
        }

        internal static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (var root in roots.Where(r => !r.keptOnLoad).ToList()) DestroyNow(root);
            components.RemoveAll(c => c.destroyed);
            activeScene = name;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (var c in components.ToList())
                if (c is Behaviour b && !b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Wake(b);
        }

        internal static void Added(Component c)
        {
            components.Add(c);
            if (!building && c is Behaviour b && c.gameObject.activeInHierarchy) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && !b.destroyed) Call(b, "OnEnable");
        }

        /// <summary>After SetActive or a new parent: wakes or enables what came active, stops the coroutines of what did not.</summary>
        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (go.isPrefab || building || was == go.activeInHierarchy) return;
            if (was) Deactivated(go);
            else Activated(go);
        }

        static void Activated(GameObject go)
        {
            foreach (var g in go.Walk(false).ToList())
                foreach (var b in g.components.OfType<Behaviour>().ToList())
                {
                    if (!g.activeInHierarchy || b.destroyed) break;
                    if (!b.awoken) Wake(b);
                    else if (b.enabled) Call(b, "OnEnable");
                }
        }

        static void Deactivated(GameObject go)
        {
            var gone = go.Walk(true).SelectMany(g => g.components).ToHashSet();
            // Deactivation stops coroutines but calls no OnDisable here, unlike Unity, which calls
            // OnDisable on each enabled behaviour that goes inactive.
            foreach (var c in coroutines) if (gone.Contains(c.owner)) c.done = true;
        }

        internal static void DestroyNow(Object obj)
        {
            // Destroying calls neither OnDisable nor OnDestroy in this stub; Unity calls both on
            // the destroyed behaviours.
            if (obj is Component c && !(obj is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else if ((obj as GameObject ?? (obj as Transform)?.gameObject) is GameObject go && !go.destroyed)
            {
                foreach (var g in go.Walk(true).ToList())
                {
                    g.destroyed = true;
                    foreach (var part in g.components) part.destroyed = true;
                }
                go.transform.m_parent?.children.Remove(go.transform);
                go.transform.m_parent = null;
                roots.Remove(go);
                foreach (var co in coroutines) if (co.owner.destroyed) co.done = true;
            }
            else obj.destroyed = true;
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a parameterless method by name, as Unity does; an exception is logged, not thrown.</summary>
        internal static bool Call(Component target, string name)
        {
            var m = Method(target.GetType(), name);
            if (m == null) return false;
            try { m.Invoke(target, null); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return true;
        }

        internal static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal bool done;

        internal void Advance()
        {
            // A yielded Coroutine does not hold this one back here; Unity resumes the caller only
            // after the yielded coroutine has finished.
            if (done || (wait is AsyncOperation op && !op.isDone) || (wait is WWW www && !www.isDone)) return;
            if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return; }
            try
            {
                if (routine.MoveNext()) wait = routine.Current;
                else done = true;
            }
            catch (Exception e) { done = true; Engine.LogException(e); }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The host registers each scene by name with the code that builds it.</summary>
        public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        /// <summary>Progress stops at 0.9 until allowSceneActivation; then it loads at the end of a frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) =>
            Engine.pendingAsync = new AsyncOperation { sceneName = sceneName, progress = 0.9f };
    }
}
