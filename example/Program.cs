// The host's part, as a game's scene and Unity's player would do it: the scene is built in code (no scene file), the
// player loop runs in steps of 0.1 simulated seconds, and after 5 seconds an exit button asks for the out-and-quit ad.
// Exits 0 when the application quits, 1 when 60 simulated seconds pass first.
using UnityEngine;
using ZenbeVik;

class Program
{
    static int Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;

        // A scene's serialized fields are set before Awake: the GameObjects wake when they are activated.
        GameObject advertising = new GameObject("Advertising");
        advertising.SetActive(false);
        advertising.AddComponent<Advertising>();
        AdvertisingAdMobile adMobile = advertising.AddComponent<AdvertisingAdMobile>();
        adMobile.actived = adMobile.enabledInterstitial = adMobile.enabledBanner = true;
        AdvertisingAppLovin appLovin = advertising.AddComponent<AdvertisingAppLovin>();
        appLovin.actived = appLovin.enabledInterstitial = appLovin.enabledVideo = true;
        advertising.AddComponent<AdvertisingAdColony>().actived = true;
        advertising.AddComponent<AdvertisingAudienceNetwork>().actived = true;
        advertising.AddComponent<AdvertisingVungle>().actived = true;
        advertising.AddComponent<AdvertisingChartboost>().actived = true;
        advertising.SetActive(true);

        GameObject services = new GameObject("Services");
        services.SetActive(false);
        services.AddComponent<WebService>().ApplicationId = 1;
        services.AddComponent<GoogleAnalytics>().actived = true;
        services.SetActive(true);

        for (int frame = 1; frame <= 600 && !quit; frame++)
        {
            PlayerLoop.RunFrame(0.1f);
            if (frame == 50)
                Advertising.Instance.ShowInterstitialOutAndQuit(new AdvertisingEvent {
                    CallbackResult = e => Debug.Log("Game > " + e.EventType + " " + e.Advertising?.GetType().Name)
                });
        }
        return quit ? 0 : 1;
    }
}
