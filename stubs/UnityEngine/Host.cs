// Stand-in for the Unity engine: the host's frame loop and controls, coroutines, Debug and Application.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    // What only the host (the start program and the tests) calls.
    public static class Host
    {
        public static float frameStep = 0.1f;
        public static float clipLength = 1f;
        public static bool quit;
        internal static int frame;

        public static void Frame()
        {
            frame++;
            // Each frame advances by the fixed frameStep times timeScale, where Unity measures
            // real frame time.
            Time.deltaTime = frameStep * Time.timeScale;
            Time.timeD += Time.deltaTime;

            Input.NextFrame();

            Physics.Gravity();
            foreach (var c in Scene.components.ToArray())
                if (c is NavMeshAgent agent && agent.enabledState) agent.Move(Time.deltaTime);
            Physics.Triggers();

            // objects made by a Start start in the same pass, as they do when a scene loads
            for (bool starting = true; starting; )
            {
                starting = false;
                foreach (var c in Scene.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.started && mb.enabledState) { mb.started = true; starting = true; Scene.Message(mb, "Start"); }
            }
            var behaviours = new List<MonoBehaviour>();
            foreach (var c in Scene.components) if (c is MonoBehaviour mb) behaviours.Add(mb);
            foreach (var mb in behaviours)
                if (mb.started && mb.enabledState) Scene.Message(mb, "Update");

            Coroutines.Resume(false);
            Coroutines.Resume(true);
            Scene.DestroyDue();
        }

        public static void Clear()
        {
            Scene.Clear();
            Coroutines.Clear();
            Physics.Clear();
            Input.Clear();
            Time.timeD = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1f;
            EventSystem.current = null;
            RenderSettings.ambientLight = default;
            quit = false;
            frame = 0;
        }

        public static void SetButton(string name, bool down) => Set("button:" + name, down);
        public static void SetKey(string name, bool down) => Set("key:" + name, down);
        public static void SetMouseButton(int button, bool down) => Set("mouse:" + button, down);
        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void SetMouse(float x, float y) => Input.mouse = new Vector3(x, y, 0);

        static void Set(string id, bool down)
        {
            if (down) Input.held.Add(id);
            else Input.held.Remove(id);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal int yieldFrame;
        internal double resumeTime;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    internal static class Coroutines
    {
        static List<Coroutine> running = new List<Coroutine>();

        internal static void Clear() => running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in running) if (c.owner == (object)owner) c.done = true;
            running.RemoveAll(c => c.done);
        }

        // Runs the body up to its next yield.
        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; running.Remove(c); return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; running.Remove(c); }
                    continue;
                }
                if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitingFor = top.Current;
                c.yieldFrame = Host.frame;
                if (c.waitingFor is WaitForSeconds w) c.resumeTime = Time.timeD + w.seconds;
                return;
            }
        }

        // endOfFrame false: after Update; true: at the end of the frame, for WaitForEndOfFrame.
        internal static void Resume(bool endOfFrame)
        {
            foreach (var c in running.ToArray())
            {
                if (c.done) continue;
                bool ready;
                switch (c.waitingFor)
                {
                    case WaitForEndOfFrame _: ready = endOfFrame; break;
                    case WaitForSeconds _: ready = !endOfFrame && c.yieldFrame < Host.frame && Time.timeD >= c.resumeTime - 1e-6; break;
                    case WaitUntil u: ready = !endOfFrame && c.yieldFrame < Host.frame && u.predicate(); break;
                    case Coroutine other: ready = !endOfFrame && other.done; break;
                    default: ready = !endOfFrame && c.yieldFrame < Host.frame; break;
                }
                if (ready) Step(c);
            }
        }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static Logger unityLogger { get; } = new Logger();

        static void Write(object message)
        {
            if (unityLogger.logEnabled) Console.Error.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void Log(object message) => Write(message);
        /// <summary>
        /// LogError and LogException print just as Log does here, while Unity logs them with an
        /// error type.
        /// </summary>
        public static void LogError(object message) => Write(message);
        public static void LogException(Exception exception) => Write(exception);
    }

    public static class Application
    {
        /// <summary>
        /// Only sets Host.quit, which stops the host's loop, where Unity shuts the player down.
        /// </summary>
        public static void Quit() => Host.quit = true;
    }
}
