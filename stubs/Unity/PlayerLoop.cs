// Stand-in for the Unity engine: the player loop (frames in real time), Time and Input.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Frames are driven by Run or Frame from the host, unlike Unity, where the engine drives the
    /// loop itself.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static bool inFrame;

        const double FrameSeconds = 1.0 / 60.0;
        const double MaxDelta = 1.0 / 3.0;

        // Runs frames for that many seconds of real time, each frame advancing the clock by the real time since the last.
        public static void Run(float seconds)
        {
            var clock = Stopwatch.StartNew();
            var last = -FrameSeconds;
            do
            {
                var now = clock.Elapsed.TotalSeconds;
                Step(Math.Min(now - last, MaxDelta));
                last = now;
                if (Application.quitRequested) return;
                var wait = last + FrameSeconds - clock.Elapsed.TotalSeconds;
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
            while (clock.Elapsed.TotalSeconds < seconds);
        }

        public static void Frame()
        {
            Step(FrameSeconds);
        }

        static void Step(double delta)
        {
            inFrame = true;
            try
            {
                Time.frameCount++;
                Time.frameDelta = (float)delta;
                Time.frameTime += Time.frameDelta;
                Input.NewFrame();
                RunStarts();
                while (Time.fixedTimeD + Time.fixedDeltaTime <= Time.frameTime + 1e-6)
                {
                    Time.fixedTimeD += Time.fixedDeltaTime;
                    Time.inFixed = true;
                    Physics2D.Step(Time.fixedDeltaTime);
                    CallAll("FixedUpdate");
                    Time.inFixed = false;
                }
                RunStarts();
                CallAll("Update");
                foreach (var mb in behaviours.ToArray())
                {
                    if (!mb.destroyed) mb.StepCoroutines();
                }
                foreach (var mb in behaviours.ToArray())
                {
                    if (!mb.destroyed) mb.RunInvokes();
                }
                RunStarts();
                CallAll("LateUpdate");
                Object.ProcessDestroyQueue();
                SceneManagement.SceneManager.LoadPending();
            }
            finally
            {
                Time.inFixed = false;
                inFrame = false;
            }
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                var batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (var mb in batch)
                {
                    if (mb.started || !mb.enabledState || mb.destroyed) continue;
                    mb.started = true;
                    if (mb.Send("Start") is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
                }
            }
        }

        static void CallAll(string message)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (!mb.enabledState || !mb.started || mb.destroyed) continue;
                if (MonoBehaviour.Message.Find(mb.GetType(), message) != null) mb.Send(message);
            }
        }
    }

    public static class Time
    {
        internal static double frameTime;
        internal static double fixedTimeD;
        internal static float frameDelta;
        internal static bool inFixed;

        public static float time { get { return (float)(inFixed ? fixedTimeD : frameTime); } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Only three key codes exist in this stub, unlike Unity's full KeyCode list.
    /// </summary>
    public enum KeyCode
    {
        Escape = 27,
        H = 104,
        S = 115
    }

    public static class Input
    {
        static HashSet<KeyCode> pending = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static HashSet<KeyCode> up = new HashSet<KeyCode>();

        /// <summary>
        /// Settable here so a host can place the pointer, unlike Unity, where mousePosition is
        /// read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        // Host hook: the key goes down in the next frame and up in the frame after.
        public static void PressKey(KeyCode key) { pending.Add(key); }

        internal static void NewFrame()
        {
            up = down;
            down = pending;
            pending = new HashSet<KeyCode>();
        }

        internal static void Clear()
        {
            pending.Clear();
            down.Clear();
            up.Clear();
        }
    }
}
