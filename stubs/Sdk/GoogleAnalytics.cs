// Stand-in for the Android Native plug-in's Google Analytics (SA_Singleton, AndroidGoogleAnalytics, GPLogLevel): it
// keeps the tracker's settings and the views that it was asked to send, and logs each call.
using System.Collections.Generic;
using UnityEngine;

public enum GPLogLevel { ERROR, WARNING, INFO, VERBOSE }

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_instance;

    public static T instance
    {
        get
        {
            if (s_instance == null)
                s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
            return s_instance;
        }
    }
}

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
    public string TrackerID;
    public bool Tracking;
    public GPLogLevel LogLevel;
    public bool DryRun;
    public bool AdvertisingIdCollection;
    public readonly List<string> Views = new List<string>();

    public void SetTrackerID(string trackerID) { TrackerID = trackerID; Debug.Log("AndroidGoogleAnalytics::SetTrackerID() > " + trackerID); }
    public void StartTracking() { Tracking = true; Debug.Log("AndroidGoogleAnalytics::StartTracking()"); }
    public void SetLogLevel(GPLogLevel logLevel) { LogLevel = logLevel; }
    public void SetDryRun(bool dryRun) { DryRun = dryRun; }
    public void EnableAdvertisingIdCollection(bool enabled) { AdvertisingIdCollection = enabled; }

    /// <summary>
    /// Only logs the name and keeps it in Views, unlike the real plug-in: no hit reaches Google
    /// Analytics, whether tracking has started or not.
    /// </summary>
    public void SendView(string screenName)
    {
        Debug.Log("AndroidGoogleAnalytics::SendView() > " + screenName + (Tracking ? "" : " (not tracking)"));
        Views.Add(screenName);
    }
}
