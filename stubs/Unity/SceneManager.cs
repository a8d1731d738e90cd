// Stand-in for the Unity engine: SceneManager loads the scenes that the host registered by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string pending;

        // Host hook: what loading the scene of that name builds.
        public static void RegisterScene(string name, Action build) { builders[name] = build; }

        public static void LoadScene(string sceneName)
        {
            // Outside a frame this stub builds the scene before LoadScene returns. Unity finishes
            // a LoadScene call in a later frame.
            if (PlayerLoop.inFrame) pending = sceneName;
            else Load(sceneName);
        }

        internal static void LoadPending()
        {
            var name = pending;
            pending = null;
            if (name != null) Load(name);
        }

        static void Load(string name)
        {
            if (!builders.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (var go in GameObject.all.ToArray())
            {
                if (!go.destroyed && go.transform.parentT == null && !go.keepOnLoad) go.DestroyNow();
            }
            Object.Cleanup();
            build();
        }
    }
}
