/*
 * Tests what starting the scene does with the ad networks: connect and disconnect handlers,
 * initialisation of active networks, the registry's answers and fetching of interstitials.
 */
using Stubs;
using Xunit;
using ZenbeVik;

public class StartTests
{
    [Fact]
    public void ConnectInitialisesAndRegistersTheActiveNetworksAndDisconnectIsReported()
    {
        using (Scene scene = new Scene())
        {
            scene.AddAdMobile();
            scene.Add<AdvertisingAppLovin>(a => a.enabledInterstitial = a.enabledVideo = true);
            int connected = 0, disconnected = 0;
            // The Scene constructor clears these static handlers, so both counts start from zero.
            Advertising.OnNetworkConnected = () => connected++;
            Advertising.OnNetworkDisconnected = () => disconnected++;

            scene.Start();

            Assert.Equal(1, connected);
            Assert.True(AdvertisingAdMobile.Instance.isInitializer());
            // AppLovin has formats enabled but is never actived, so it must stay uninitialised and
            // unsupported.
            Assert.False(AdvertisingAppLovin.Instance.isInitializer());
            Assert.Same(AdvertisingAdMobile.Instance, Advertising.Instance.getAdvertising(Advertising.ADMOBILE));
            Assert.True(Advertising.Instance.isSupportInterstitial(Advertising.ADMOBILE));
            Assert.True(Advertising.Instance.isSupportBanner(Advertising.ADMOBILE));
            Assert.False(Advertising.Instance.isSupportInterstitial(Advertising.APPLOVIN));
            Assert.True(Advertising.Instance.isAvailableInterstitial(Advertising.ADMOBILE));

            // Going offline and running 30 frames must report one disconnect and no further
            // connect.
            Device.Online = false;
            scene.Run(3);

            Assert.Equal(1, disconnected);
            Assert.Equal(1, connected);
        }
    }

    [Fact]
    public void WithoutTheWebServiceTheConnectStillFetchesTheInterstitials()
    {
        using (Scene scene = new Scene())
        {
            scene.Advertising.useWebService = false;
            // With the web service off and the network's own automatic fetch disabled, the
            // interstitial can only be available if the connect fetched it.
            scene.AddAdMobile().disabledAutomaticFetchInterstitial = true;
            scene.Start();

            Assert.True(Advertising.Instance.isAvailableInterstitial(Advertising.ADMOBILE));
        }
    }
}

public class RegistryTests
{
    [Fact]
    public void GetAdvertisingAnswersTheSameNetworkBeforeAndAfterAChangeOfConnectionType()
    {
        using (Scene scene = new Scene())
        {
            scene.AddAdMobile();
            scene.Start();
            IAdvertising before = Advertising.Instance.getAdvertising(Advertising.ADMOBILE);

            // After the connection type changes to 0, the registry must still return the same
            // network object.
            Device.ConnectionType = 0;
            scene.Run(3);

            Assert.NotNull(before);
            Assert.Same(before, Advertising.Instance.getAdvertising(Advertising.ADMOBILE));
        }
    }
}
