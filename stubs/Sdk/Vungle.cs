// Stand-in for the Vungle SDK: init caches an ad on the next frame when the device is online and the app id is not
// empty; a played ad is used up, reports started, viewed (all 30 seconds, or 12 when the viewer leaves early) and
// ended, then the next ad caches.
using System;
using Stubs;
using UnityEngine;

public class Vungle
{
    private static string s_appId;
    private static bool s_available;

    public static event Action onAdStartedEvent;
    public static event Action onAdEndedEvent;
    public static event Action onCachedAdAvailableEvent;
    public static event Action<double, double> onAdViewedEvent;

    public static void init(string appId)
    {
        Debug.Log("Vungle::init() > " + appId);
        s_appId = appId;
        Cache();
    }

    public static bool isAdvertAvailable()
    {
        return s_available;
    }

    public static void playAd()
    {
        if (!s_available)
            return;
        s_available = false;
        Debug.Log("Vungle::playAd()");
        PlayerLoop.Post(() => {
            onAdStartedEvent?.Invoke();
            onAdViewedEvent?.Invoke(Device.Viewer == Viewer.LeavesEarly ? 12 : 30, 30);
            onAdEndedEvent?.Invoke();
        });
        Cache();
    }

    private static void Cache()
    {
        bool ok = Device.Online && !string.IsNullOrEmpty(s_appId);
        PlayerLoop.Post(() => {
            s_available = ok;
            if (ok)
                onCachedAdAvailableEvent?.Invoke();
        });
    }

    internal static void Reset()
    {
        s_appId = null;
        s_available = false;
        onAdStartedEvent = onAdEndedEvent = onCachedAdAvailableEvent = null;
        onAdViewedEvent = null;
    }
}
