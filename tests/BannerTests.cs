/*
 * Tests banners through the Advertising facade with an AdMobile network: configuring, fetching,
 * showing and hiding, and the strip that UnityPlayerResizable reserves for a shown banner. Each
 * test starts a Scene, runs frames with Run, then checks state and the listener's recorded events,
 * each an event name and a network id (3 for ADMOBILE).
 */
using Xunit;
using ZenbeVik;
using ZenbeVik.Unity;

public class BannerTests
{
    [Fact]
    public void ABannerIsConfiguredFetchedShownAndHiddenWithItsStripReserved()
    {
        using (Scene scene = new Scene())
        {
            AdvertisingAdMobile adMobile = scene.AddAdMobile();
            // With overlap disabled the shown banner reserves its strip, and with automatic fetch
            // disabled the test expects a single FetchSuccess, from the explicit FetchBanner.
            adMobile.disabledOverlapBanner = adMobile.disabledAutomaticFetchBanner = true;
            scene.Start();
            Advertising a = Advertising.Instance;

            Assert.True(a.ConfigurateBanner(BannerPosition.Bottom, Advertising.ADMOBILE, scene.Listener()));
            a.FetchBanner(Advertising.ADMOBILE);
            scene.Run(1);
            a.ShowBanner(Advertising.ADMOBILE);
            // Showing twice is expected to reserve the strip once, so the bottom padding stays 50,
            // not 100.
            a.ShowBanner(Advertising.ADMOBILE);
            Assert.True(a.isShowBanner(Advertising.ADMOBILE));
            Assert.Equal(50, UnityPlayerResizable.PaddingPxBottom);

            a.HideBanner(Advertising.ADMOBILE);
            Assert.False(a.isShowBanner(Advertising.ADMOBILE));
            Assert.Equal(0, UnityPlayerResizable.PaddingPxBottom);
            a.ConfigurateBanner(BannerPosition.Top, Advertising.ADMOBILE);
            Assert.False(a.isAvailableBanner(Advertising.ADMOBILE));
            Assert.Equal(new[] { "FetchSuccess 3" }, scene.Events);
        }
    }

    [Fact]
    public void ABannerThatHasNotLoadedIsNotShownAndFetchesUnlessThatIsDisabled()
    {
        using (Scene scene = new Scene())
        {
            // The empty id keeps the banner from loading, so each fetch is expected to fail.
            scene.AddAdMobile().AdMobileBannerId = "";
            scene.Start();
            Advertising a = Advertising.Instance;
            a.ConfigurateBanner(BannerPosition.Top, Advertising.ADMOBILE, scene.Listener());
            scene.Run(1);

            a.ShowBanner(Advertising.ADMOBILE);
            scene.Run(1);
            // Two FetchFailed for three chances: the show made after automatic fetch is turned off
            // is expected to start no fetch.
            AdvertisingAdMobile.Instance.disabledAutomaticFetchBanner = true;
            a.ShowBanner(Advertising.ADMOBILE);
            scene.Run(1);

            Assert.False(a.isShowBanner(Advertising.ADMOBILE));
            Assert.Equal(new[] { "FetchFailed 3", "FetchFailed 3" }, scene.Events);
        }
    }

    [Fact]
    public void TheStripIsReservedOnTheBannersEdgeOnlyWhileItShowsAndOverlapIsDisabled()
    {
        using (Scene scene = new Scene())
        {
            scene.AddAdMobile();
            scene.Start();
            Advertising a = Advertising.Instance;
            a.ConfigurateBanner(BannerPosition.TopRight, Advertising.ADMOBILE);
            scene.Run(1);

            a.ShowBanner(Advertising.ADMOBILE);
            Assert.Equal(0, UnityPlayerResizable.PaddingDpTop);
            // Overlap was allowed until now, so no strip was taken; disabling it while the banner
            // shows is expected to reserve 50 at once on the banner's top edge.
            AdvertisingAdMobile.Instance.DisabledOverlapBanner = true;
            Assert.Equal((50, 0), (UnityPlayerResizable.PaddingDpTop, UnityPlayerResizable.PaddingPxBottom));
            a.HideBanner(Advertising.ADMOBILE);
            Assert.Equal(0, UnityPlayerResizable.PaddingDpTop);
        }
    }
}
