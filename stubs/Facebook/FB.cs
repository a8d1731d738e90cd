// Replacement for the Facebook SDK (Facebook.Unity.FB): initialization and app activation, printed.
using System;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Action onInitComplete = null, Action<bool> onHideUnity = null, string authResponse = null)
        {
            // This stub initializes at once and calls onInitComplete synchronously, ignoring the
            // other arguments, while the Facebook SDK initializes asynchronously.
            IsInitialized = true;
            Console.WriteLine("FB.Init");
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            Console.WriteLine("FB.ActivateApp");
        }
    }
}
