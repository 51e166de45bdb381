/*
 * Tests how the PRIORIDAD answer, handed to Scene as JSON, sets Advertising and Chartboost. Also
 * tests the interstitial rotation it drives: priority order, frequency, the In and Out lists,
 * failing over, cancelling and quitting. Networks() builds an unstarted scene of AdMobile,
 * Audience Network and AppLovin. Shows then run through frames of Run and are checked against the
 * recorded events.
 */
using System.Globalization;
using Stubs;
using UnityEngine;
using Xunit;
using ZenbeVik;

public class PriorityTests
{
    [Fact]
    public void WebServicePriorityIsApplied()
    {
        // The current culture is thread-wide state, so it is saved here and restored in finally
        // for the tests that follow.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // A device whose locale writes decimals with a comma.
        CultureInfo.CurrentCulture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator = ",";
        CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator = ".";
        try
        {
            // Under this culture float.Parse of "0.5" would take the point as a group separator
            // and give 5. The expected values 0.5 and 2 therefore need VAL to be read without the
            // current culture and split at its commas.
            using (Scene scene = new Scene("{\"PRIORIDAD\": [{\"OC\": 5, \"OW\": 0, \"CA\": 0, \"PRIORIDAD\": \"3,1\", \"ES\": \"4,1\", \"BV\": 14, \"VAL\": \"0.5,2\", \"CACT\": 1}]}"))
            {
                scene.Add<AdvertisingChartboost>(c => c.actived = true);
                scene.Start();

                Advertising a = Advertising.Instance;
                AdvertisingChartboost c = AdvertisingChartboost.Instance;
                // OC 5 sets frequencyInterstitial, and 0 for OW and CA turns the offerwall and
                // rotation off.
                Assert.Equal((5, false, false), (a.frequencyInterstitial, a.enableOfferwall, a.enableRotation));
                // The PRIORIDAD text "3,1" is expected to become priority {3, 1}, and ES "4,1" to
                // become priorityInOut {4, 1}.
                Assert.Equal(new[] { 3, 1 }, a.priority);
                Assert.Equal(new[] { 4, 1 }, a.priorityInOut);
                // BV 14 with CACT 1 is expected to start Chartboost, whereas BV 24 in a later test
                // keeps it unstarted.
                Assert.Equal((14, true), (c.build, c.cact));
                Assert.Equal(new[] { 0.5f, 2f }, c.values);
                Assert.True(c.isInitializer());
            }
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void AFieldOfTheWrongTypeStopsTheParseAndKeepsWhatWasAppliedBeforeIt()
    {
        // OW is a string where a number is expected, and the parse stops there. OC 5 before it is
        // kept, but OW, CA, CACT and BV are not applied. The offerwall and rotation therefore stay
        // true and Chartboost stays unstarted.
        using (Scene scene = new Scene("{\"PRIORIDAD\": [{\"OC\": 5, \"OW\": \"0\", \"CA\": 0, \"CACT\": 1, \"BV\": 0}]}"))
        {
            scene.Add<AdvertisingChartboost>(c => c.actived = true);
            scene.Start();

            Assert.Equal((5, true, true), (Advertising.Instance.frequencyInterstitial, Advertising.Instance.enableOfferwall, Advertising.Instance.enableRotation));
            Assert.False(AdvertisingChartboost.Instance.isInitializer());
        }
    }

    [Theory]
    [InlineData("{\"PRIORIDAD\": [{\"BV\": 0, \"CACT\": 0}]}")]
    [InlineData("{\"PRIORIDAD\": [{\"BV\": 24, \"CACT\": 1}]}")]
    public void ChartboostStaysUnstartedWhenTheWebServiceTurnsItOffOrTheDeviceIsTooOld(string priority)
    {
        using (Scene scene = new Scene(priority))
        {
            scene.Add<AdvertisingChartboost>(c => c.actived = true);
            scene.Start();

            Assert.False(AdvertisingChartboost.Instance.isInitializer());
        }
    }

    /// <summary>
    /// Builds the scene unstarted so that each test picks its own start, Start() or Start(0.1f).
    /// </summary>
    private static Scene Networks()
    {
        Scene scene = new Scene();
        scene.AddAdMobile();
        scene.Add<AdvertisingAudienceNetwork>(a => a.actived = true);
        scene.Add<AdvertisingAppLovin>(a => a.actived = a.enabledInterstitial = true);
        return scene;
    }

    [Fact]
    public void ShowInterstitialPriorityShowsTheNetworkAtTheCurrentPriority()
    {
        using (Scene scene = Networks().Start())
        {
            Advertising.Instance.ShowInterstitialPriority(scene.Listener());
            scene.Run(1);

            Assert.Equal(new[] { "Opened 1", "Skipped 1", "Closed 1" }, scene.Events);
            Assert.Equal(1, Advertising.CurrentPriority);
        }
    }

    [Fact]
    public void ShowInterstitialPriorityShowsOnlyOnEveryFrequencyCall()
    {
        using (Scene scene = Networks().Start())
        {
            // With frequency 3 only the third call is expected to show: calls one and two add no
            // event, and call three opens network 1.
            Advertising.Instance.frequencyInterstitial = 3;
            Advertising.Instance.ShowInterstitialPriority(scene.Listener());
            Advertising.Instance.ShowInterstitialPriority(scene.Listener());
            scene.Run(1);
            Assert.Empty(scene.Events);

            Advertising.Instance.ShowInterstitialPriority(scene.Listener());
            scene.Run(1);
            Assert.Equal("Opened 1", scene.Events[0]);
        }
    }

    [Fact]
    public void RotationStartsAtTheCurrentPriorityAndWraps()
    {
        using (Scene scene = Networks().Start())
        {
            // From position 2 the test expects network 4 first and then, wrapping round, network
            // 1.
            Advertising.CurrentPriority = 2;
            Advertising.Instance.ShowInterstitialPriority(scene.Listener());
            scene.Run(1);
            Advertising.Instance.ShowInterstitialPriority(scene.Listener());
            scene.Run(1);

            Assert.Equal(new[] { "Opened 4", "Skipped 4", "Closed 4", "Opened 1", "Skipped 1", "Closed 1" }, scene.Events);
        }
    }

    [Fact]
    public void AFailingNetworkHandsOnToTheNextAndFailedReachesTheCallerWhenNoneCanShow()
    {
        // OC 1 makes every call due, CA 1 turns rotation on, and the order is network 2, then 3.
        using (Scene scene = new Scene("{\"PRIORIDAD\": [{\"OC\": 1, \"CA\": 1, \"PRIORIDAD\": \"2,3\"}]}"))
        {
            scene.Add<FailingNetwork>();
            scene.Add<AdvertisingAdMobile>(a => a.actived = a.enabledInterstitial = a.disabledAutomaticFetchInterstitial = true);
            scene.Start();

            Advertising.Instance.ShowInterstitialPriority(scene.Listener());
            scene.Run(1);
            Advertising.Instance.ShowInterstitialPriority(scene.Listener());
            scene.Run(1);

            // On the first call FailingNetwork (id 2) fails and AdMobile (id 3) shows. On the
            // second call AdMobile, with automatic fetch off, has nothing loaded, both fail, and
            // Failed reaches the listener with no id.
            Assert.Equal(new[] { "Opened 3", "Skipped 3", "Closed 3", "Failed" }, scene.Events);
        }
    }

    [Fact]
    public void AShowWaitsForTheFirstFetch()
    {
        // Start(0.1f) leaves the first fetch unfinished, so the show is expected to add nothing
        // until Run(1).
        using (Scene scene = Networks().Start(0.1f))
        {
            Advertising.Instance.frequencyInterstitial = 1;
            Advertising.Instance.ShowInterstitialPriority(scene.Listener());
            Assert.False(Advertising.Instance.isAvailableInterstitial(Advertising.FACEBOOK));
            Assert.Empty(scene.Events);

            scene.Run(1);
            Assert.Equal("Opened 1", scene.Events[0]);
        }
    }

    [Fact]
    public void ShowInterstitialInAndOutRotateOverPriorityInOut()
    {
        using (Scene scene = Networks().Start())
        {
            Advertising.Instance.ShowInterstitialIn(scene.Listener());
            scene.Run(1);
            Advertising.Instance.ShowInterstitialOut(scene.Listener());
            scene.Run(1);

            // In is expected to show network 1 and Out network 4, both taken from priorityInOut.
            Assert.Equal(new[] { "Opened 1", "Skipped 1", "Closed 1", "Opened 4", "Skipped 4", "Closed 4" }, scene.Events);
        }
    }

    [Fact]
    public void CancelInterstitialEndsAShowThatWaitsForTheFirstFetchAndNothingElse()
    {
        using (Scene scene = Networks().Start(0.1f))
        {
            Advertising.Instance.frequencyInterstitial = 1;
            Advertising.Instance.ShowInterstitialPriority(scene.Listener());
            Advertising.Instance.CancelInterstitial();
            scene.Run(1);
            Assert.Empty(scene.Events);

            // A cancel with no show waiting is expected to change nothing, so the show that
            // follows still opens.
            Advertising.Instance.CancelInterstitial();
            Advertising.Instance.ShowInterstitialPriority(scene.Listener());
            scene.Run(1);
            Assert.Equal("Opened 1", scene.Events[0]);
        }
    }

    [Fact]
    public void OutAndQuitQuitsAfterTheAdCloses()
    {
        using (Scene scene = Networks().Start())
        {
            // The stub Application.Quit raises quitting without ending the process, so the quit
            // shows up as an event.
            Application.quitting += () => scene.Events.Add("Quit");
            Advertising.Instance.ShowInterstitialOutAndQuit(scene.Listener());
            scene.Run(1);

            Assert.Equal(new[] { "Opened 1", "Skipped 1", "Closed 1", "Quit" }, scene.Events);
        }
    }

    [Fact]
    public void OutAndQuitQuitsAtOnceWhenOffline()
    {
        using (Scene scene = Networks().Start())
        {
            Application.quitting += () => scene.Events.Add("Quit");
            // Offline, the quit is expected at once, with no frame run and no ad event.
            Device.Online = false;
            Advertising.Instance.ShowInterstitialOutAndQuit(scene.Listener());

            Assert.Equal(new[] { "Quit" }, scene.Events);
        }
    }

    [Fact]
    public void OutAndQuitReportsAFailureAsFetchFailedAndStays()
    {
        // ES 2 leaves only FailingNetwork in the Out list. Its failure is expected as FetchFailed
        // 2, with no Quit.
        using (Scene scene = new Scene("{\"PRIORIDAD\": [{\"ES\": \"2\"}]}"))
        {
            scene.Add<FailingNetwork>();
            scene.AddAdMobile();
            scene.Start();
            Application.quitting += () => scene.Events.Add("Quit");
            Advertising.Instance.ShowInterstitialOutAndQuit(scene.Listener());
            scene.Run(1);

            Assert.Equal(new[] { "FetchFailed 2" }, scene.Events);
        }
    }
}
