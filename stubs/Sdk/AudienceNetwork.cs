// Stand-in for the Audience Network SDK's Java side (com.facebook.ads): an interstitial loads on the next frame when
// the device is online and the placement id is not empty, and calls its InterstitialAdListener through the bridge.
using Stubs;
using UnityEngine;

namespace com.facebook.ads
{
    public class AdSettings
    {
        /// <summary>
        /// This stub only logs; the Audience Network SDK registers the device so that it receives
        /// test ads.
        /// </summary>
        public static void addTestDevice(string hashedId)
        {
            Debug.Log("AdSettings::addTestDevice() > " + hashedId);
        }
    }

    public class AdError
    {
        private readonly int m_code;
        private readonly string m_message;

        public AdError(int code, string message)
        {
            m_code = code;
            m_message = message;
        }

        public int getErrorCode() { return m_code; }
        public string getErrorMessage() { return m_message; }
    }

    public class InterstitialAd
    {
        private readonly string m_placementId;
        private AndroidJavaProxy m_listener;
        private bool m_loaded;

        /// <summary>
        /// The context is ignored here; the Java InterstitialAd uses it to show the ad.
        /// </summary>
        public InterstitialAd(object context, string placementId)
        {
            m_placementId = placementId;
        }

        public void setAdListener(AndroidJavaProxy listener) { m_listener = listener; }

        public bool isAdLoaded() { return m_loaded; }

        public void loadAd()
        {
            bool online = Device.Online;
            PlayerLoop.Post(() => {
                m_loaded = online && !string.IsNullOrEmpty(m_placementId);
                if (m_loaded)
                    Send("onAdLoaded");
                else
                    Send("onError", online ? new AdError(1001, "No Fill") : new AdError(1000, "Network Error"));
            });
        }

        public bool show()
        {
            if (!m_loaded)
                return false;
            m_loaded = false;
            Debug.Log("com.facebook.ads.InterstitialAd::show() > " + m_placementId);
            PlayerLoop.Post(() => {
                Send("onInterstitialDisplayed");
                if (Device.Viewer == Viewer.Clicks)
                    Send("onAdClicked");
                Send("onInterstitialDismissed");
            });
            return true;
        }

        private void Send(string method, AdError error = null)
        {
            m_listener?.Invoke(method, error == null ? new object[] { this } : new object[] { this, error });
        }
    }
}
