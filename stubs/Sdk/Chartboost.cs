// Stand-in for the Chartboost SDK (ChartboostSDK): once started with an app id and signature, an interstitial caches
// on the next frame when the device is online; a shown one is used up. A click dismisses the ad, else the viewer closes it.
using System;
using Stubs;
using UnityEngine;

namespace ChartboostSDK
{
    public enum CBImpressionError { INTERNAL, INTERNET_UNAVAILABLE }

    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }

    public class Chartboost : MonoBehaviour
    {
        private static bool s_started;
        private static bool s_cached;

        public static event Action<CBLocation> didCacheInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didDisplayInterstitial;
        public static event Action<CBLocation> didClickInterstitial;
        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> didDismissInterstitial;

        public static void CreateWithAppId(string appId, string appSignature)
        {
            Debug.Log("Chartboost::CreateWithAppId() > " + appId);
            s_started = !string.IsNullOrEmpty(appId) && !string.IsNullOrEmpty(appSignature);
        }

        /// <summary>
        /// The location is ignored here, so one cached interstitial serves every location;
        /// Chartboost caches one per location.
        /// </summary>
        public static bool hasInterstitial(CBLocation location)
        {
            return s_cached;
        }

        public static void cacheInterstitial(CBLocation location)
        {
            bool online = Device.Online;
            PlayerLoop.Post(() => {
                s_cached = online && s_started;
                if (s_cached)
                    didCacheInterstitial?.Invoke(location);
                else
                    didFailToLoadInterstitial?.Invoke(location, online ? CBImpressionError.INTERNAL : CBImpressionError.INTERNET_UNAVAILABLE);
            });
        }

        public static void showInterstitial(CBLocation location)
        {
            if (!s_cached)
                return;
            s_cached = false;
            Debug.Log("Chartboost::showInterstitial()");
            PlayerLoop.Post(() => {
                didDisplayInterstitial?.Invoke(location);
                // On a close, this stub raises only didCloseInterstitial; Chartboost raises
                // didDismissInterstitial after a close as well as after a click.
                if (Device.Viewer == Viewer.Clicks)
                {
                    didClickInterstitial?.Invoke(location);
                    didDismissInterstitial?.Invoke(location);
                }
                else
                    didCloseInterstitial?.Invoke(location);
            });
        }

        internal static void Reset()
        {
            s_started = s_cached = false;
            didCacheInterstitial = didDisplayInterstitial = didClickInterstitial = didCloseInterstitial = didDismissInterstitial = null;
            didFailToLoadInterstitial = null;
        }
    }
}
