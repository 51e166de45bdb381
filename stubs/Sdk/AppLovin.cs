// Stand-in for the AppLovin SDK: an ad loads on the next frame when the device is online and the SDK key is not
// empty, and every event goes as a string to the listener GameObject's onAppLovinEventReceived, as the SDK sends it.
using Stubs;
using UnityEngine;

public class AppLovin
{
    private static string s_sdkKey;
    private static string s_listener;
    private static bool s_interstitial;
    private static bool s_rewarded;

    public static void SetSdkKey(string sdkKey) { s_sdkKey = sdkKey; }
    public static void SetUnityAdListener(string gameObjectName) { s_listener = gameObjectName; }
    public static void SetRewardedVideoUsername(string username) { Debug.Log("AppLovin::SetRewardedVideoUsername() > " + username); }
    /// <summary>
    /// This stub only logs, and ads load without it; the AppLovin plugin starts the SDK in this
    /// call.
    /// </summary>
    public static void InitializeSdk() { Debug.Log("AppLovin::InitializeSdk()"); }

    public static bool HasPreloadedInterstitial() { return s_interstitial; }
    public static bool IsPreloadedInterstitialVideo() { return s_rewarded; }

    public static void PreloadInterstitial()
    {
        Load(ok => s_interstitial = ok, "LOADEDINTER", "LOADINTERFAILED");
    }

    public static void LoadRewardedInterstitial()
    {
        Load(ok => s_rewarded = ok, "LOADEDREWARDED", "LOADREWARDEDFAILED");
    }

    public static void ShowInterstitial()
    {
        if (!s_interstitial)
            return;
        s_interstitial = false;
        Debug.Log("AppLovin::ShowInterstitial()");
        PlayerLoop.Post(() => {
            Send("DISPLAYEDINTER");
            if (Device.Viewer == Viewer.Clicks)
                Send("CLICKED");
            Send("HIDDENINTER");
        });
    }

    public static void ShowRewardedInterstitial()
    {
        if (!s_rewarded)
            return;
        s_rewarded = false;
        Debug.Log("AppLovin::ShowRewardedInterstitial()");
        PlayerLoop.Post(() => {
            if (Device.Viewer != Viewer.LeavesEarly)
                Send("REWARDAPPROVEDINFO");
            Send("HIDDENREWARDED");
        });
    }

    private static void Load(System.Action<bool> loaded, string success, string failure)
    {
        bool ok = Device.Online && !string.IsNullOrEmpty(s_sdkKey);
        PlayerLoop.Post(() => {
            loaded(ok);
            Send(ok ? success : failure);
        });
    }

    private static void Send(string ev)
    {
        GameObject listener = s_listener == null ? null : GameObject.Find(s_listener);
        if (listener != null)
            listener.SendMessage("onAppLovinEventReceived", ev);
    }

    internal static void Reset()
    {
        s_sdkKey = s_listener = null;
        s_interstitial = s_rewarded = false;
    }
}
