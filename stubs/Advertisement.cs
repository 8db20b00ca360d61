// Stands in for Unity Ads, an ad service that is not rebuilt here: initialised once Initialize is called,
// ready once initialised, and Show only prints that an ad was shown.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static string gameId;
        static bool testMode;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            Advertisement.gameId = gameId;
            Advertisement.testMode = testMode;
            // This is set at once here, while Unity Ads sets isInitialized only when
            // initialisation has completed.
            isInitialized = true;
        }

        public static bool isReady()
        {
            return isInitialized;
        }

        public static void Show()
        {
            Console.WriteLine("[ads] An ad was shown (game id " + gameId + ", test mode " + testMode + ")");
        }
    }
}
