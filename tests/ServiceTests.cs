using UnityEngine;
using Xunit;
using ZenbeVik;

public class ServiceTests
{
    [Fact]
    public void WebServiceRegistersThePlayerAndKeepsItsUserId()
    {
        using (Scene scene = new Scene())
        {
            scene.Add<WebService>(w => w.ApplicationId = 7);
            scene.Answer("RequestInsertUser", "{\"result\": [{\"USUARIO_ID\": 42}]}");
            scene.Start();

            Assert.Equal(42, WebService.getUserId());
        }
    }

    [Fact]
    public void AResponseWithoutAUserIdKeepsTheUserId()
    {
        using (Scene scene = new Scene())
        {
            scene.Add<WebService>();
            scene.Answer("RequestInsertUser", "{\"result\": [{\"NOMBRE\": \"player\"}]}");
            WebService.setUserId(42);
            scene.Start();

            Assert.Equal(42, WebService.getUserId());
        }
    }

    [Fact]
    public void GoogleAnalyticsStartsTrackingWithItsSettingsAndSendsTheFirstView()
    {
        using (Scene scene = new Scene())
        {
            scene.Add<GoogleAnalytics>(g => { g.actived = g.testMode = true; g.id = "UA-1-1"; g.LogLevel = GPLogLevel.VERBOSE; });
            scene.Start();

            AndroidGoogleAnalytics tracker = AndroidGoogleAnalytics.instance;
            Assert.Equal(("UA-1-1", true, true, GPLogLevel.VERBOSE), (tracker.TrackerID, tracker.Tracking, tracker.DryRun, tracker.LogLevel));
            Assert.Equal(new[] { "Home Screen" }, tracker.Views);
        }
    }

    [Fact]
    public void GoogleAnalyticsNotActivedSendsNothing()
    {
        using (Scene scene = new Scene())
        {
            scene.Add<GoogleAnalytics>();
            scene.Start();

            Assert.False(AndroidGoogleAnalytics.instance.Tracking);
            Assert.Empty(AndroidGoogleAnalytics.instance.Views);
        }
    }

    [Fact]
    public void ASecondCopyOfASingletonIsDestroyedAndTheFirstIsKept()
    {
        using (Scene scene = new Scene())
        {
            scene.Add<AdvertisingChartboost>();
            scene.Start();
            Advertising first = Advertising.Instance;
            AdvertisingChartboost chartboost = AdvertisingChartboost.Instance;

            GameObject copy = new GameObject("Copy");
            copy.AddComponent<Advertising>();
            Assert.True(copy == null);
            copy = new GameObject("Copy");
            copy.AddComponent<AdvertisingChartboost>();
            Assert.True(copy == null);

            Assert.Same(first, Advertising.Instance);
            Assert.Same(chartboost, AdvertisingChartboost.Instance);
            Assert.True(scene.Objects != null);
        }
    }
}
