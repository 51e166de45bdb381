// Stand-in for the AdColony SDK: Configure loads each zone on the next frame (online and app id and zone not empty)
// and reports it through OnAdAvailabilityChange; a shown video is used up, then the zone loads again.
using System;
using System.Collections.Generic;
using Stubs;
using UnityEngine;

public class AdColonyAd
{
}

public class AdColony
{
    private static string s_appId;
    private static readonly HashSet<string> s_available = new HashSet<string>();

    public static event Action<bool, string> OnAdAvailabilityChange;
    public static event Action OnVideoStarted;
    public static event Action<bool> OnVideoFinished;
    public static event Action<AdColonyAd> OnVideoFinishedWithInfo;

    public static void Configure(string appVersion, string appId, params string[] zoneIds)
    {
        Debug.Log("AdColony::Configure() > " + appVersion + ", " + appId);
        s_appId = appId;
        Array.ForEach(zoneIds, Load);
    }

    public static bool IsVideoAvailable(string zoneId)
    {
        return s_available.Contains(zoneId);
    }

    public static bool ShowVideoAd(string zoneId)
    {
        if (!s_available.Remove(zoneId))
            return false;
        Debug.Log("AdColony::ShowVideoAd() > " + zoneId);
        PlayerLoop.Post(() => {
            OnVideoStarted?.Invoke();
            OnVideoFinishedWithInfo?.Invoke(new AdColonyAd());
            OnVideoFinished?.Invoke(true);
        });
        Load(zoneId);
        return true;
    }

    private static void Load(string zoneId)
    {
        bool ok = Device.Online && !string.IsNullOrEmpty(s_appId) && !string.IsNullOrEmpty(zoneId);
        PlayerLoop.Post(() => {
            if (ok)
                s_available.Add(zoneId);
            OnAdAvailabilityChange?.Invoke(ok, zoneId);
        });
    }

    internal static void Reset()
    {
        s_appId = null;
        s_available.Clear();
        OnAdAvailabilityChange = null;
        OnVideoStarted = null;
        OnVideoFinished = null;
        OnVideoFinishedWithInfo = null;
    }
}
