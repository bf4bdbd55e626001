// Stand-in for the Facebook SDK (Facebook.Unity): initializes at once, is never logged in, and
// prints each app event with its parameters.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => false;

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp() { }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Console.WriteLine("FB event " + logEvent + string.Concat((parameters ?? new()).Select(p => $" {p.Key}={p.Value}")));
        }
    }
}
