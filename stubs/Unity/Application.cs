// Stand-in for the Unity engine: Application (paths, platform, OpenURL, Quit, pause) and Debug (logs to stderr).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

    public static class Application
    {
        static string dataDirectory;
        static string streamingDirectory;

        public static string persistentDataPath
        {
            get
            {
                // Unlike Unity, where the platform fixes this path, it defaults to a userdata
                // folder under the working directory, which is created on every read.
                var path = dataDirectory ?? Path.GetFullPath("userdata");
                Directory.CreateDirectory(path);
                return path;
            }
            set { dataDirectory = Path.GetFullPath(value); }
        }

        public static string streamingAssetsPath
        {
            get { return streamingDirectory ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
            set { streamingDirectory = value; }
        }

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static int targetFrameRate { get; set; } = -1;

        // Host hook: set by Quit, read by the host to end the run.
        public static bool quitRequested { get; set; }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL: " + url);
        }

        /// <summary>
        /// Unity ends the player here; this stub only sets quitRequested, so code after Quit keeps
        /// running.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            quitRequested = true;
        }

        // Host hook: the phone goes to the background (true) or comes back (false).
        public static void Pause(bool paused)
        {
            foreach (var mb in PlayerLoop.behaviours.ToArray())
            {
                if (!mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy) mb.Send("OnApplicationPause", paused);
            }
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get; set; } = true;

        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }

        public static void LogException(Exception exception, Object context)
        {
            Write("Exception: ", exception);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        static void Write(string prefix, object message)
        {
            Console.Error.WriteLine(prefix + (message ?? "Null"));
        }
    }
}
