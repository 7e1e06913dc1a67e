// Stand-ins for small plug-ins the scripts name: AppsFlyer (analytics: sendEvent logs the event and
// keeps it), 2DxFX (shader effects: plain behaviours holding their values), ZPlayerPrefs (an
// encrypting PlayerPrefs: here plain PlayerPrefs), and Play Services' Status (named only to
// compile).
using System.Collections.Generic;
using UnityEngine;

namespace AppsFlyerSDK
{
    public class AppsFlyer
    {
        public static readonly List<string> sentEvents = new List<string>();

        public static void sendEvent(string eventName, Dictionary<string, string> eventValues)
        {
            Debug.Log("AppsFlyer: " + eventName);
            sentEvents.Add(eventName);
        }
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }
}

public class _2dxFX_PixelDie : MonoBehaviour
{
    public float _Alpha;
    public float _Value1;
}

public class _2dxFX_CircleFade : MonoBehaviour
{
    public float _Offset;
}

public static class ZPlayerPrefs
{
    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
}
