// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements). After Initialize an ad is ready;
// Show ends it on the next frame with the result a test chose (Finished unless told otherwise).
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>
        /// Set by a test: whether an ad is ready, and how the next ads end.
        /// </summary>
        public static bool testReady = true;
        public static ShowResult testResult = ShowResult.Finished;

        static bool initialized;

        public static bool isShowing { get; private set; }

        internal static void ResetState()
        {
            testReady = true;
            testResult = ShowResult.Finished;
            initialized = false;
            isShowing = false;
        }

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return initialized && testReady && !isShowing;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Unity Ads: showing " + (placementId ?? "the default placement"));
            isShowing = true;
            ShowResult result = testResult;
            Engine.Later(() =>
            {
                isShowing = false;
                showOptions.resultCallback?.Invoke(result);
            });
        }
    }
}
