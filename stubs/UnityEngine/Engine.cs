// Stand-in for the Unity player loop. Engine is this stand-in's own host API (Unity has no such
// class): a test or the start program builds objects, then calls Engine.Run to play frames. It
// calls the scripts' messages in Unity's order, runs coroutines and keeps Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> pendingStart = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> laterDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        // Stand-in systems (tweens, timelines, physics, agents) hook into the loop here.
        internal static event Action BeforeFixedUpdate, AfterFixedUpdate, AfterUpdate, BeforeGUI, OnReset;

        internal static IEnumerable<GameObject> Objects() { return objects.ToArray(); }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void Unregister(GameObject go) { objects.Remove(go); }

        // Destroys every object, clears Time, Input and the stand-ins' state: a fresh scene.
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) if (go.transform.parent == null) Object.Destroy(go);
            objects.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            laterDestroys.Clear();
            Time.Reset();
            Input.Reset();
            Application.openedURLs.Clear();
            if (OnReset != null) OnReset();
        }

        // Runs frames of a fixed step (60 per second unless given), advancing Time.
        public static void Run(int frames, float step = 1f / 60f)
        {
            for (int i = 0; i < frames; i++) Frame(step);
        }

        // Runs frames until the given seconds of game time have passed.
        public static void RunSeconds(float seconds, float step = 1f / 60f)
        {
            Run(Mathf.CeilToInt(seconds / step - 0.001f), step);
        }

        public static void Frame(float step)
        {
            Time.BeginFrame(step);
            RunStarts();
            if (BeforeFixedUpdate != null) BeforeFixedUpdate();
            Broadcast("FixedUpdate");
            if (AfterFixedUpdate != null) AfterFixedUpdate();
            RunStarts();
            Broadcast("Update");
            StepCoroutines(false);
            if (AfterUpdate != null) AfterUpdate();
            Broadcast("LateUpdate");
            if (BeforeGUI != null) BeforeGUI();
            // OnGUI is called once per frame here; Unity calls it at least twice per frame, for
            // the layout and repaint events, and again for input events.
            Broadcast("OnGUI");
            StepCoroutines(true);
            for (int i = laterDestroys.Count - 1; i >= 0; i--)
            {
                if (laterDestroys[i].Value > Time.time) continue;
                var o = laterDestroys[i].Key;
                laterDestroys.RemoveAt(i);
                Object.Destroy(o);
            }
            Input.EndFrame();
        }

        internal static void DestroyLater(Object o, float at) { laterDestroys.Add(new KeyValuePair<Object, float>(o, at)); }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                var batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (var c in batch)
                {
                    if (c.m_destroyed || c.m_started) continue;
                    if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                    c.m_started = true;
                    object result = Call(c, "Start", null);
                    if (result is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (var go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.m_components.ToArray())
                {
                    if (c.m_destroyed || !c.m_started && c is Behaviour) continue;
                    if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                    Call(c, message, null);
                }
            }
        }

        // Awake and OnEnable of a component on an active object; Start waits for the next frame.
        internal static void Wake(Component c)
        {
            if (c.m_destroyed) return;
            if (!c.m_awoken)
            {
                c.m_awoken = true;
                Call(c, "Awake", null);
            }
            if (c.m_destroyed || !c.m_gameObject.activeInHierarchy) return;
            if (c is Behaviour b && !b.enabled) return;
            if (!c.m_onEnableCalled)
            {
                c.m_onEnableCalled = true;
                Call(c, "OnEnable", null);
            }
            if (!c.m_started) pendingStart.Add(c);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go.m_destroyed || !go.m_activeSelf && active) return;
            foreach (var c in go.m_components.ToArray())
            {
                if (active) Wake(c);
                else
                {
                    if (c is MonoBehaviour mb) StopCoroutines(mb, null);
                    if (c.m_onEnableCalled && !c.m_destroyed)
                    {
                        c.m_onEnableCalled = false;
                        Call(c, "OnDisable", null);
                    }
                }
            }
            foreach (Transform child in go.transform.Children())
            {
                if (child.gameObject.m_activeSelf) ActiveChanged(child.gameObject, active);
            }
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (enabled) Wake(b);
            else if (b.m_onEnableCalled)
            {
                b.m_onEnableCalled = false;
                Call(b, "OnDisable", null);
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
            {
                foreach (var candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (candidate.Name == name && candidate.GetParameters().Length <= 1) { m = candidate; break; }
                }
            }
            methods[key] = m;
            return m;
        }

        // Calls a message by name, private methods included, as Unity does; an exception is
        // logged and the frame goes on.
        internal static object Call(object target, string name, object arg)
        {
            var m = Find(target.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            try
            {
                return m.Invoke(target, ps.Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.owner == owner && (routine == null || co.root == routine)) co.Stop();
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (!co.done && co.Ready(endOfFrame)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.Stop();
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.Stop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.Wait(current);
                return;
            }
        }

        // Copies a GameObject with its components and children, as Instantiate does: references
        // inside the copied hierarchy point at the copies.
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            if (source == null)
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Value is Component c) Remap(c, map);
            }
            if (parent != null) clone.transform.SetParent(parent, position.HasValue);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            objects.Add(clone);
            foreach (var pair in map) if (pair.Value is GameObject g && g != clone) objects.Add(g);
            if (clone.activeInHierarchy) ActiveChanged(clone, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, true) { tag = source.tag, layer = source.layer };
            go.m_activeSelf = source.m_activeSelf;
            map[source] = go;
            foreach (var c in source.m_components)
            {
                var copy = (Component)c.ShallowCopy();
                copy.m_gameObject = go;
                copy.m_awoken = copy.m_started = copy.m_onEnableCalled = false;
                copy.AfterClone();
                go.m_components.Add(copy);
                if (copy is Transform t) go.m_transform = t;
                map[c] = copy;
            }
            foreach (Transform child in source.transform.Children())
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.m_transform.m_parent = go.m_transform;
                go.m_transform.m_children.Add(childCopy.m_transform);
            }
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                // Only fields of an Object type and arrays of them are remapped here; Unity's
                // Instantiate also remaps references held in List fields and in nested
                // serializable classes.
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        var v = f.GetValue(c) as Object;
                        Object mapped;
                        if (!ReferenceEquals(v, null) && map.TryGetValue(v, out mapped)) f.SetValue(c, mapped);
                    }
                    else if (f.FieldType.IsArray && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        var array = f.GetValue(c) as Array;
                        if (array == null) continue;
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            Object mapped;
                            var v = copy.GetValue(i) as Object;
                            if (!ReferenceEquals(v, null) && map.TryGetValue(v, out mapped)) copy.SetValue(mapped, i);
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float step)
        {
            deltaTime = step;
            // Each frame here runs exactly one FixedUpdate, and fixedDeltaTime is forced to the
            // frame step, overwriting any value a script set; Unity keeps fixedDeltaTime (0.02 by
            // default) and runs zero or several fixed steps per frame to keep up with game time.
            fixedDeltaTime = step;
            time += step;
            frameCount++;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object waitFor;
        int waitFrame;
        float waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal void Stop() { done = true; }

        internal void Wait(object instruction)
        {
            waitFor = instruction;
            waitFrame = Time.frameCount;
            if (instruction is WaitForSeconds w) waitUntil = Time.time + w.m_Seconds;
        }

        internal bool Ready(bool endOfFrame)
        {
            if (waitFor is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= waitFrame) return false;
            if (waitFor is WaitForSeconds) return Time.time >= waitUntil - 1e-5f;
            if (waitFor is Coroutine other) return other.done;
            if (waitFor is CustomYieldInstruction custom) return !custom.keepWaiting;
            return true;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine("[" + Time.time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "] " + (type == LogType.Log ? "" : type + ": ") + text);
            Application.Raise(text, type);
        }

        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// The context argument is dropped in this stub; in Unity it selects the object when the
        /// message is clicked in the editor's Console.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        /// <summary>
        /// DrawLine does nothing in this stub; Unity draws the line in the editor's Scene view, and
        /// in the Game view when gizmos are shown.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Always true in this stub; Unity returns false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        // The URLs OpenURL was asked to open, in order (the stand-in opens nothing).
        public static readonly List<string> openedURLs = new List<string>();

        public static void OpenURL(string url) { openedURLs.Add(url); }

        internal static void Raise(string text, LogType type)
        {
            // The stack trace is always passed as an empty string in this stub; Unity passes the
            // message's stack trace.
            if (logMessageReceived != null) logMessageReceived(text, string.Empty, type);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        /// <summary>
        /// Only the one- and two-type constructors exist here, so m_Type2 is never set; Unity also
        /// has a three-type constructor.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// These attributes keep none of their arguments in this stub; Unity's Header, Tooltip, Space
    /// and Range store theirs in public fields for the inspector.
    /// </summary>
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}
