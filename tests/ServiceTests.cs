/*
 * Each test builds a fresh Scene, adds components to its inactive object, writes canned JSON
 * answers for named requests and then calls Start, which activates the object and runs ten frames
 * of 0.1 seconds. Assertions then read the static accessors of the web service, the Android helper
 * shims, the Google Analytics tracker and the singletons' Instance properties. The tests cover how
 * the player's user id is kept, how requests answer, what analytics sends and which copy of a
 * singleton survives.
 */
using UnityEngine;
using Xunit;
using ZenbeVik;
using ZenbeVik.Utility;

public class ServiceTests
{
    [Fact]
    public void WebServiceRegistersThePlayerAndKeepsItsUserId()
    {
        using (Scene scene = new Scene())
        {
            scene.Add<WebService>(w => w.ApplicationId = 7);
            // The test expects starting the WebService to send RequestInsertUser and store this
            // answer's USUARIO_ID of 42.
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
            // The id is set before Start, so the answer without USUARIO_ID must leave the 42 in
            // place.
            WebService.setUserId(42);
            scene.Start();

            Assert.Equal(42, WebService.getUserId());
        }
    }

    [Fact]
    public void TheAndroidHelpersAndRequestsAnswerAsAGameCallsThem()
    {
        using (Scene scene = new Scene())
        {
            scene.Add<WebService>(w => w.ApplicationId = 9);
            scene.Start();
            string answer = null;
            // The request is built after Start, and its listener captures the raw JSON into
            // answer.
            RequestPriority request = new RequestPriority(RequestPriority.MOBILE, new RequestListener(json => answer = json));

            // Comparing tuples lets one assert check two values at once.
            Assert.Equal((9, true), (WebService.getApplicationId(), WebService.getContext() != null));
            Assert.Equal(("player@example.com", 23), (Account.getGoogleAccount(), Build.VERSION.SDK_INIT));
            Assert.Equal(Connectivity.WIFI, Connectivity.getNetworkInfo(Connectivity.WIFI).getType());
            Assert.Equal(RequestPriority.MOBILE, request.getConntectionType());
            request.setConntectionType(RequestPriority.WIFI);
            Assert.Equal(RequestPriority.WIFI, request.getConntectionType());
            request.execute();
            // A single 0.1-second frame is enough for the executed request to call back, and its
            // answer comes from the RequestPriority.json that the Scene constructor wrote, which
            // contains "PRIORIDAD".
            scene.Run(0.1f);
            Assert.Contains("\"PRIORIDAD\"", answer);
            Assert.Equal(21, new RequestInitializateChartboost(21, new RequestListener()).getSdk());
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
            scene.Add<WebService>(w => w.ApplicationId = 7);
            scene.Start();
            Advertising first = Advertising.Instance;
            AdvertisingChartboost chartboost = AdvertisingChartboost.Instance;

            GameObject copy = new GameObject("Copy");
            copy.AddComponent<Advertising>();
            // A second Advertising is expected to destroy its whole GameObject, which Unity's
            // overloaded == then reports as null.
            Assert.True(copy == null);
            copy = new GameObject("Copy");
            copy.AddComponent<AdvertisingChartboost>();
            Assert.True(copy == null);
            // This copy is not checked for destruction, only that the application id stays the
            // first copy's 7.
            new GameObject("Copy").AddComponent<WebService>();

            Assert.Equal(7, WebService.getApplicationId());
            Assert.Same(first, Advertising.Instance);
            Assert.Same(chartboost, AdvertisingChartboost.Instance);
            // The scene's own object must survive the duplicates.
            Assert.True(scene.Objects != null);
        }
    }

    [Fact]
    public void ASingletonReadBeforeItsAwakeIsKept()
    {
        using (Scene scene = new Scene())
        {
            // EarlyReader is added first, so its Awake reads the networks' Instance properties
            // before their own Awake has run.
            scene.Add<EarlyReader>();
            scene.AddAdMobile();
            AdvertisingChartboost chartboost = scene.Add<AdvertisingChartboost>();
            scene.Start();

            Assert.True(scene.Objects != null);
            Assert.True(AdvertisingAdMobile.Instance.isInitializer());
            // The instance read early must still be the component the scene added.
            Assert.Same(chartboost, AdvertisingChartboost.Instance);
        }
    }
}
