// Stand-in for the Unity engine loop that a host drives: Awake/Start/Update/OnGUI, coroutines,
// end-of-frame destroy and level loads, with a fixed time step so a run is repeatable. The host
// (the example or a test) builds what a scene holds, feeds input and steps frames through Engine.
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
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static string pendingLevel;

        /// <summary>Everything Debug wrote, errors and exceptions included.</summary>
        public static readonly List<string> log = new List<string>();
        /// <summary>Urls that Application.OpenURL handed to the host.</summary>
        public static readonly List<string> openedUrls = new List<string>();
        public static bool offline;
        public static bool quitRequested;
        public static Vector3 mousePosition;
        public static readonly List<Touch> touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<string> pressedButtons = new HashSet<string>();

        /// <summary>Clears the scene, time, input and logs, as a fresh start of the app.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go);
            objects.Clear();
            pendingDestroy.Clear();
            routines.Clear();
            operations.Clear();
            pendingLevel = null;
            log.Clear();
            openedUrls.Clear();
            offline = false;
            quitRequested = false;
            mousePosition = Vector3.zero;
            touches.Clear();
            keysDown.Clear();
            pressedButtons.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            Application.loadedLevelName = string.Empty;
        }

        /// <summary>Takes a built object out of the scene so that it serves as a prefab or asset.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.isAsset = true;
            return go;
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void PressButton(string text)
        {
            pressedButtons.Add(text);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) StepFrame();
        }

        /// <summary>Steps frames until the condition holds; false when it never did.</summary>
        public static bool StepUntil(Func<bool> condition, int maxFrames = 1000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                StepFrame();
            }
            return condition();
        }

        static void StepFrame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            // Only Start, Update and OnGUI are called each frame; Unity's FixedUpdate and
            // LateUpdate are never called here.
            foreach (MonoBehaviour b in Running())
            {
                if (b.started || !IsRunning(b)) continue;
                b.started = true;
                Invoke(b, "Start");
            }
            foreach (MonoBehaviour b in Running())
            {
                if (b.started && IsRunning(b)) Invoke(b, "Update");
            }
            Resume(false);
            foreach (MonoBehaviour b in Running())
            {
                // OnGUI runs once a frame here, whereas Unity calls it for every GUI event, which
                // means at least a layout pass and a repaint pass.
                if (b.started && IsRunning(b)) Invoke(b, "OnGUI");
            }
            Resume(true);
            foreach (AsyncOperation op in operations.ToList()) op.Tick();
            EndFrame();
        }

        static List<MonoBehaviour> Running()
        {
            return SceneObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool IsRunning(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        static void EndFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            if (pendingLevel != null)
            {
                Application.loadedLevelName = pendingLevel;
                pendingLevel = null;
                foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && !g.keptOnLoad).ToList())
                    DestroyNow(go);
            }
            objects.RemoveAll(go => go.destroyed);
            keysDown.Clear();
            pressedButtons.Clear();
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(go => !go.destroyed && !go.isAsset).ToList();
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components) c.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                if (c is Transform) return;
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Awake(c);
            foreach (Transform child in go.transform.children.ToList()) AwakeTree(child.gameObject);
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken)
            {
                b.awoken = true;
                Invoke(b, "Awake");
            }
        }

        /// <summary>A lifecycle call: an exception is logged and the frame goes on, as in Unity.</summary>
        static void Invoke(MonoBehaviour b, string method)
        {
            try
            {
                object result = Call(b, method, null);
                // Any lifecycle method that returns an IEnumerator starts a coroutine here, Awake
                // and Update included, unlike Unity, which accepts Start as a coroutine but not
                // Awake or Update.
                if (result is IEnumerator routine) StartCoroutine(b, routine);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static object Call(object target, string method, object value)
        {
            MethodInfo m = null;
            for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
            }
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { value == null && ps[0].HasDefaultValue ? ps[0].DefaultValue : value };
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner, enumerator = routine, coroutine = new Coroutine() };
            routines.Add(r);
            Advance(r);
            return r.coroutine;
        }

        static void Advance(Routine r)
        {
            try
            {
                if (!r.enumerator.MoveNext())
                {
                    Finish(r);
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Finish(r);
                return;
            }
            r.waitFor = r.enumerator.Current;
            r.frame = Time.frameCount;
            if (r.waitFor is WaitForSeconds w) r.resumeAt = Time.time + w.seconds;
            if (r.waitFor is IEnumerator nested) r.waitFor = StartCoroutine(r.owner, nested);
        }

        static void Finish(Routine r)
        {
            r.coroutine.done = true;
            routines.Remove(r);
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Routine r in routines.ToList())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
                {
                    Finish(r);
                    continue;
                }
                if ((r.waitFor is WaitForEndOfFrame) != endOfFrame || !Ready(r)) continue;
                Advance(r);
            }
        }

        static bool Ready(Routine r)
        {
            switch (r.waitFor)
            {
                case WaitForEndOfFrame _: return true;
                case WaitForSeconds _: return Time.time >= r.resumeAt && Time.frameCount > r.frame;
                case WWW www: return www.isDone && Time.frameCount > r.frame;
                case AsyncOperation op: return op.isDone;
                case Coroutine c: return c.done;
                default: return Time.frameCount > r.frame;
            }
        }

        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, map);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
                CopyFields(pair.Key, pair.Value, map);
            copy.name = original.name + "(Clone)";
            copy.selfActive = original.selfActive;
            AwakeTree(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { selfActive = false, tag = original.tag };
            map[original] = copy;
            map[original.transform] = copy.transform;
            Transform t = copy.transform, o = original.transform;
            t.localPosition = o.localPosition;
            t.localRotation = o.localRotation;
            t.localScale = o.localScale;
            foreach (Component c in original.components.Skip(1))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.owner = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in original.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.selfActive = child.gameObject.selfActive;
                childCopy.transform.parent = t;
                childCopy.transform.localPosition = child.localPosition;
            }
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                // Every instance field is copied, private and non-serialized ones included,
                // whereas Unity's Instantiate copies only serialized fields.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t == typeof(MonoBehaviour)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator enumerator;
            public Coroutine coroutine;
            public object waitFor;
            public int frame;
            public float resumeAt;
        }
    }

    public sealed class Coroutine
    {
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string level;
        /// <summary>
        /// progress and isDone are writable public fields here; in Unity both are read-only
        /// properties.
        /// </summary>
        public float progress;
        public bool allowSceneActivation = true;
        public bool isDone;

        /// <summary>The load advances a tenth a frame and holds at 0.9 until activation is allowed.</summary>
        internal void Tick()
        {
            if (progress < 0.9f)
            {
                progress = Math.Min(0.9f, progress + 0.1f);
                return;
            }
            if (!allowSceneActivation) return;
            progress = 1f;
            isDone = true;
            Engine.operations.Remove(this);
            if (level != null) Engine.pendingLevel = level;
        }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is a settable fixed step here, unlike Unity, where it is read-only and
        /// measured from each frame; 0.02 s gives 50 frames per second of game time.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}
