// Stand-in for the Android device's state: plain settings that the example and the tests set. Reset() puts the
// device, the Unity stand-in and every SDK stand-in back as a new run finds them.
namespace Stubs
{
    // What the viewer does with a shown ad: closes it at once (a video is watched to the end), clicks it, or leaves a
    // video early.
    public enum Viewer { Closes, Clicks, LeavesEarly }

    public static class Device
    {
        public static bool Online;
        public static int ConnectionType;
        public static string GoogleAccount;
        public static int ApiLevel;
        public static float Density;
        public static Viewer Viewer;

        static Device()
        {
            Defaults();
        }

        private static void Defaults()
        {
            Online = true;
            // ConnectivityManager.TYPE_WIFI; TYPE_MOBILE is 0.
            ConnectionType = 1;
            GoogleAccount = "player@example.com";
            ApiLevel = 23;
            Density = 1f;
            Viewer = Viewer.Closes;
        }

        public static void Reset()
        {
            Defaults();
            UnityEngine.PlayerLoop.Reset();
            UnityEngine.PlayerPrefs.s_ints.Clear();
            UnityEngine.Application.Reset();
            com.zenbevik.WebService.WebService.Reset();
            com.zenbevik.Unity.UnityPlayerResizable.Reset();
            AppLovin.Reset();
            AdColony.Reset();
            Vungle.Reset();
            ChartboostSDK.Chartboost.Reset();
        }
    }
}
