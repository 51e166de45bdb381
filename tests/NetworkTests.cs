/*
 * Tests Advertising's calls that pick a network by id, for interstitials, videos and banners, and
 * the network components' answers to SDK and availability notices. Each test adds networks to a
 * Scene, starts it, runs frames with Run and compares the listener's recorded events with the
 * expected order. Each event is an event name and a network id.
 */
using System.Linq;
using Stubs;
using UnityEngine;
using Xunit;
using ZenbeVik;

public class NetworkTests
{
    [Fact]
    public void InterstitialByNetworkIdShowsFetchesAndReportsAvailability()
    {
        using (Scene scene = new Scene())
        {
            scene.AddAdMobile();
            scene.Start();
            Advertising a = Advertising.Instance;
            // The test expects Start alone to have loaded AdMobile's interstitial.
            Assert.True(a.isAvailableInterstitial(Advertising.ADMOBILE));

            a.ShowInterstitial(scene.Listener(), Advertising.ADMOBILE);
            Assert.False(a.isAvailableInterstitial(Advertising.ADMOBILE));
            scene.Run(1);
            // No frame runs after this call, so any event it adds to the list below is reported
            // within the call.
            a.FetchInterstitial(scene.Listener(), Advertising.ADMOBILE);

            Assert.Equal(new[] { "Opened 3", "Skipped 3", "Closed 3", "FetchSuccess 3", "FetchSuccess 3" }, scene.Events);
        }
    }

    [Fact]
    public void ANetworkWithoutItsInterstitialFailsTheShowAndLoadsNothing()
    {
        using (Scene scene = new Scene())
        {
            // Only actived is set, so AdMobile's interstitial stays off, unlike with AddAdMobile
            // in the other tests.
            AdvertisingAdMobile adMobile = scene.Add<AdvertisingAdMobile>(a => a.actived = true);
            AdvertisingAudienceNetwork audienceNetwork = scene.Add<AdvertisingAudienceNetwork>();
            scene.Start();

            adMobile.FetchInterstitial();
            audienceNetwork.FetchInterstitial();
            scene.Run(1);

            Assert.False(adMobile.isAvailableInterstitial());
            // The failure is expected twice over: as the false return and as a Failed event given
            // during the call.
            Assert.False(adMobile.ShowInterstitial(scene.Listener()));
            Assert.Equal(new[] { "Failed 3" }, scene.Events);
        }
    }

    [Fact]
    public void AnUnknownOrNegativeIdIsNotSupportedBeforeAndAfterTheStart()
    {
        using (Scene scene = new Scene())
        {
            scene.AddAdMobile();
            scene.Add<AdvertisingAppLovin>(a => a.actived = a.enabledVideo = true);
            // Start(0) runs no time, so in the first pass, Run(0), ADMOBILE is expected to be not
            // yet supported, and after Run(1) it is.
            scene.Start(0);
            Advertising a = Advertising.Instance;
            foreach (float seconds in new[] { 0f, 1f })
            {
                scene.Run(seconds);
                // -1 and HEYZAP, which has no component here, must stay unsupported and
                // unavailable, and calls with them must add no event.
                foreach (int id in new[] { -1, Advertising.HEYZAP })
                {
                    a.ShowInterstitial(scene.Listener(), id);
                    a.ShowVideo(scene.Listener(), id);
                    a.ShowBanner(id);
                    Assert.False(a.isSupportInterstitial(id) || a.isSupportVideo(id) || a.isSupportBanner(id));
                    Assert.False(a.isAvailableInterstitial(id) || a.isAvailableVideo(id) || a.isShowBanner(id));
                }
                Assert.Equal(seconds > 0, a.isSupportInterstitial(Advertising.ADMOBILE));
            }
            Assert.Empty(scene.Events);
        }
    }

    [Fact]
    public void VideoByNetworkIdShowsAndFetchesAppLovinAndAdColony()
    {
        using (Scene scene = new Scene())
        {
            scene.Add<AdvertisingAppLovin>(a => a.actived = a.enabledVideo = a.disabledAutomaticFetchVideo = true);
            scene.Add<AdvertisingAdColony>(a => a.actived = true);
            scene.Start();

            Advertising.Instance.ShowVideo(scene.Listener(), Advertising.APPLOVIN);
            Advertising.Instance.ShowVideo(scene.Listener(), Advertising.ADCOLONY);
            scene.Run(1);
            Advertising.Instance.FetchVideo(scene.Listener(), Advertising.APPLOVIN);
            scene.Run(1);

            // AppLovin is expected to report no Opened and, with its automatic fetch off, a
            // FetchSuccess only after the explicit FetchVideo. AdColony fetches again after its
            // close in the first frame.
            Assert.Equal(new[] { "Finished 4", "Closed 4", "Opened 7", "Finished 7", "Closed 7", "FetchSuccess 7", "FetchSuccess 4" }, scene.Events);
            Assert.True(Advertising.Instance.isAvailableVideo(Advertising.ADCOLONY));
        }
    }

    [Theory]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(1)]
    [InlineData(9)]
    public void AClickBeforeTheDismissIsFinishedAndADismissAloneIsSkipped(int id)
    {
        // CACT 1 with BV 0 lets Chartboost start, while the priority tests expect CACT 0 or BV 24
        // to keep it unstarted.
        using (Scene scene = new Scene("{\"PRIORIDAD\": [{\"BV\": 0, \"CACT\": 1}]}"))
        {
            scene.AddAdMobile();
            scene.Add<AdvertisingAppLovin>(a => a.actived = a.enabledInterstitial = true);
            scene.Add<AdvertisingAudienceNetwork>(a => a.actived = true);
            scene.Add<AdvertisingChartboost>(a => a.actived = true);
            scene.Start();
            Device.ConnectionType = 0;
            scene.Run(3);

            foreach (Viewer viewer in new[] { Viewer.Closes, Viewer.Clicks })
            {
                // Closes is expected to give Skipped and Clicks to give Finished, so for id 3 the
                // list is Opened 3, Skipped 3, Closed 3, Opened 3, Finished 3, Closed 3.
                Device.Viewer = viewer;
                Advertising.Instance.FetchInterstitial(null, id);
                scene.Run(1);
                Advertising.Instance.ShowInterstitial(scene.Listener(), id);
                scene.Run(1);
            }

            // With fetch events left out, the same expected list serves every id.
            string[] shown = scene.Events.Where(e => !e.StartsWith("Fetch")).ToArray();
            Assert.Equal(new[] { "Opened", "Skipped", "Closed", "Opened", "Finished", "Closed" }.Select(e => e + " " + id), shown);
        }
    }

    [Fact]
    public void AppLovinRewardOverQuotaMakesVideosUnavailable()
    {
        using (Scene scene = new Scene())
        {
            scene.Add<AdvertisingAppLovin>(a => a.actived = a.enabledVideo = true);
            scene.Start();
            Assert.True(Advertising.Instance.isAvailableVideo(Advertising.APPLOVIN));

            // The stub GameObject.SendMessage hands the text to every component that has a
            // one-argument onAppLovinEventReceived.
            scene.Objects.SendMessage("onAppLovinEventReceived", "REWARDOVERQUOTA");
            Advertising.Instance.ShowVideo(scene.Listener(), Advertising.APPLOVIN);

            Assert.False(Advertising.Instance.isAvailableVideo(Advertising.APPLOVIN));
            // No frame runs, so the Failed event must come within ShowVideo.
            Assert.Equal(new[] { "Failed 4" }, scene.Events);
        }
    }

    [Fact]
    public void AdColonyAvailabilityForAnotherZoneIsNotAvailability()
    {
        using (Scene scene = new Scene())
        {
            scene.Add<AdvertisingAdColony>(a => a.actived = true);
            scene.Start();
            Assert.True(Advertising.Instance.isAvailableVideo(Advertising.ADCOLONY));

            // The notice reports availability for another zone, yet the test expects ADCOLONY's
            // video to become unavailable.
            AdvertisingAdColony.Instance.OnAdAvailabilityChange(true, "vzother");

            Assert.False(Advertising.Instance.isAvailableVideo(Advertising.ADCOLONY));
        }
    }
}
