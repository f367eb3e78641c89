// Stand-in only, not a Unity name: plays the Unity player's part. The example and the tests
// drive frames through it (one frame with the real time since the previous one, one with a given
// delta time, or frames for some seconds of real time), press keys for the next frame, set the
// data folder and read the quit flag.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandInPlayer
    {
        private class PendingInvoke
        {
            public MonoBehaviour Target;
            public string Method;
            public float Due;
            public float Repeat;
        }

        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        internal static int frameCount;
        private static readonly Stopwatch wallClock = Stopwatch.StartNew();
        private static double lastFrame;

        /// <summary>
        /// The folder behind Application.persistentDataPath.
        /// </summary>
        public static string DataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-standin");

        /// <summary>
        /// Set by Application.Quit.
        /// </summary>
        public static bool QuitRequested { get; set; }

        /// <summary>
        /// The key is down during the next frame only.
        /// </summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);

        /// <summary>
        /// Runs frames with the real time between them until the given real seconds have passed,
        /// calling afterFrame after each.
        /// </summary>
        public static void RunSeconds(float seconds, Action afterFrame = null)
        {
            var clock = Stopwatch.StartNew();
            do
            {
                Thread.Sleep(10);
                RunFrame();
                afterFrame?.Invoke();
            }
            while (clock.Elapsed.TotalSeconds < seconds && !QuitRequested);
        }

        /// <summary>
        /// One frame whose delta time is the real time since the previous frame, as in Unity.
        /// </summary>
        public static void RunFrame() => RunFrame((float)(wallClock.Elapsed.TotalSeconds - lastFrame));

        /// <summary>
        /// Start, Update, coroutines, invokes, end-of-frame coroutines, then a requested scene load.
        /// A given delta time holds or moves the game's clock apart from real time.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            lastFrame = wallClock.Elapsed.TotalSeconds;
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.down.Clear();
            Input.down.UnionWith(pressed);
            pressed.Clear();

            foreach (var mb in ActiveBehaviours().Where(b => !b.started).ToList())
            {
                if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    mb.CallLifecycle("Start");
                }
            }
            foreach (var mb in ActiveBehaviours().ToList())
            {
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    mb.CallLifecycle("Update");
                }
            }
            ResumeCoroutines(false);
            RunInvokes();
            ResumeCoroutines(true);
            Input.down.Clear();
            SceneManager.FinishLoad();
        }

        private static IEnumerable<MonoBehaviour> ActiveBehaviours() =>
            GameObject.FindAll(typeof(MonoBehaviour), false).Cast<MonoBehaviour>();

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.Ready(endOfFrame))
                {
                    co.Step();
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new PendingInvoke { Target = target, Method = method, Due = Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.Target == target && (method == null || i.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method) =>
            invokes.Any(i => i.Target == target && i.Method == method);

        private static void RunInvokes()
        {
            foreach (var inv in invokes.ToList())
            {
                if (inv.Target.destroyed || Object.ReferenceEquals(inv.Target.gameObject, null) || inv.Target.gameObject.destroyed)
                {
                    invokes.Remove(inv);
                    continue;
                }
                if (Time.time < inv.Due || !invokes.Contains(inv) || !inv.Target.isActiveAndEnabled)
                {
                    continue;
                }
                if (inv.Repeat > 0)
                {
                    inv.Due += inv.Repeat;
                }
                else
                {
                    invokes.Remove(inv);
                }
                inv.Target.CallMethod(inv.Method, null);
            }
        }

        /// <summary>
        /// Destroys every object and clears the pending work, as a fresh player would start.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in GameObject.all.ToList())
            {
                go.DestroyNow();
            }
            coroutines.Clear();
            invokes.Clear();
            pressed.Clear();
            QuitRequested = false;
            lastFrame = wallClock.Elapsed.TotalSeconds;
            SceneManager.Reset();
        }
    }
}
