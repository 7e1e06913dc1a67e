// Stand-in for the Appodeal ads SDK. After initialize its ad types are loaded; show calls the
// registered listener at once (shown, finished, closed); the banner keeps a shown flag.
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoShown();
        void onRewardedVideoFinished(double amount, string name);
        void onRewardedVideoClosed(bool finished);
    }

    public interface IInterstitialAdListener
    {
        void onInterstitialShown();
        void onInterstitialClosed();
    }

    public interface IBannerAdListener
    {
    }
}

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 3;
        public const int BANNER_BOTTOM = 8;
        public const int REWARDED_VIDEO = 128;

        public enum LogLevel { None, Debug, Verbose }

        static int loadedTypes;
        static IRewardedVideoAdListener rewardedListener;
        static IInterstitialAdListener interstitialListener;

        public static bool isBannerShowing { get; private set; }

        internal static void ResetState()
        {
            loadedTypes = 0;
            rewardedListener = null;
            interstitialListener = null;
            isBannerShowing = false;
        }

        public static void disableLocationPermissionCheck() { }
        public static void setTesting(bool testing) { }
        public static void setLogLevel(LogLevel logLevel) { }

        public static void initialize(string appKey, int adTypes, bool hasConsent)
        {
            // Here the requested ad types count as loaded at once. The real SDK loads ads over the
            // network after initialize, so isLoaded can be false for a while.
            loadedTypes |= adTypes;
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            rewardedListener = listener;
        }

        public static void setInterstitialCallbacks(IInterstitialAdListener listener)
        {
            interstitialListener = listener;
        }

        public static bool isLoaded(int adType)
        {
            return (loadedTypes & adType) == adType;
        }

        public static bool show(int adType)
        {
            if (!isLoaded(adType))
                return false;
            Debug.Log("Appodeal: showing ad type " + adType);
            if (adType == BANNER_BOTTOM)
                isBannerShowing = true;
            else if (adType == REWARDED_VIDEO && rewardedListener != null)
            {
                // Here show calls shown, finished and closed straight away, inside the call. The
                // real SDK calls them later, as the user watches or closes the ad.
                rewardedListener.onRewardedVideoShown();
                rewardedListener.onRewardedVideoFinished(1, "reward");
                rewardedListener.onRewardedVideoClosed(true);
            }
            else if (adType == INTERSTITIAL && interstitialListener != null)
            {
                interstitialListener.onInterstitialShown();
                interstitialListener.onInterstitialClosed();
            }
            return true;
        }

        public static void hide(int adType)
        {
            if (adType == BANNER_BOTTOM)
                isBannerShowing = false;
        }
    }
}
