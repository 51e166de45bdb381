/*
 * Shows a Vungle video twice through Advertising and checks the events recorded by the Scene's
 * listener.
 */
using Stubs;
using Xunit;
using ZenbeVik;

public class VideoTests
{
    [Fact]
    public void VungleVideoShowsThroughAdvertisingWithItsViewedLength()
    {
        using (Scene scene = new Scene())
        {
            scene.Add<AdvertisingVungle>(v => v.actived = true);
            scene.Start();

            Advertising.Instance.ShowVideo(scene.Listener(), Advertising.VUNGLE);
            scene.Run(1);
            // This makes the second show end with Skipped instead of Finished.
            Device.Viewer = Viewer.LeavesEarly;
            Advertising.Instance.ShowVideo(scene.Listener(), Advertising.VUNGLE);
            scene.Run(1);

            // Each entry is the event type followed by the network's Id.
            Assert.Equal(new[] { "Opened 8", "Finished 8", "Closed 8", "FetchSuccess 8", "Opened 8", "Skipped 8", "Closed 8", "FetchSuccess 8" }, scene.Events);
        }
    }
}
