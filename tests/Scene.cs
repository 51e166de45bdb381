using System;
using System.Collections.Generic;
using System.IO;
using Stubs;
using UnityEngine;
using Xunit;
using ZenbeVik;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds a game's scene on the stand-in host, as the example does, on a new device; the web service answers from
// files that the test writes.
public class Scene : IDisposable
{
    public readonly GameObject Objects;
    public readonly Advertising Advertising;
    public readonly List<string> Events = new List<string>();
    private readonly string m_folder = Path.Combine(Path.GetTempPath(), "zenbevik-" + Guid.NewGuid());

    public Scene(string priority = "{\"PRIORIDAD\": [{\"OC\": 1, \"CA\": 1, \"PRIORIDAD\": \"1,3,4\", \"ES\": \"1,4,3\"}]}")
    {
        Device.Reset();
        Advertising.OnNetworkConnected = Advertising.OnNetworkDisconnected = null;
        Directory.CreateDirectory(m_folder);
        Environment.SetEnvironmentVariable("ZENBEVIK_WEBSERVICE", m_folder);
        Answer("RequestPriority", priority);
        Objects = new GameObject("Advertising");
        Objects.SetActive(false);
        Advertising = Objects.AddComponent<Advertising>();
    }

    public T Add<T>(Action<T> setup = null) where T : Component
    {
        T component = Objects.AddComponent<T>();
        setup?.Invoke(component);
        return component;
    }

    public AdvertisingAdMobile AddAdMobile()
    {
        return Add<AdvertisingAdMobile>(a => a.actived = a.enabledInterstitial = a.enabledBanner = true);
    }

    // Activates the scene, as a loaded scene is, and runs the frames that the start needs.
    public Scene Start(float seconds = 1)
    {
        Objects.SetActive(true);
        return Run(seconds);
    }

    public Scene Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.1f)
            PlayerLoop.RunFrame(0.1f);
        return this;
    }

    public void Answer(string request, string json)
    {
        File.WriteAllText(Path.Combine(m_folder, request + ".json"), json);
    }

    public AdvertisingEvent Listener()
    {
        return new AdvertisingEvent { CallbackResult = e => Events.Add(e.EventType + (e.Advertising == null ? "" : " " + e.Advertising.Id)) };
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("ZENBEVIK_WEBSERVICE", null);
        Directory.Delete(m_folder, true);
    }
}

// A network whose every show fails, as an SDK that refuses an ad it said it had.
public class FailingNetwork : MonoBehaviour, IAdvertisingInterstitial
{
    public int Id { get { return Advertising.HEYZAP; } }
    public bool Actived { get { return true; } set { } }
    public bool EnabledInterstitial { get { return true; } set { } }
    public bool DisabledAutomaticFetchInterstitial { get; set; }
    public void Initializate(AdvertisingEvent e) { }
    public bool isInitializer() { return true; }
    public void FetchInterstitial(AdvertisingEvent e = null) { }
    public bool isAvailableInterstitial() { return true; }

    public bool ShowInterstitial(AdvertisingEvent e)
    {
        e.CallbackResult(new EventResult(EventTypes.Failed, this));
        return false;
    }
}

// A game's script that reads the networks' instances in its Awake, before their own Awake has run.
public class EarlyReader : MonoBehaviour
{
    private void Awake()
    {
        Debug.Log("EarlyReader::Awake() > " + AdvertisingAdMobile.Instance.name + ", " + AdvertisingChartboost.Instance.name);
    }
}
