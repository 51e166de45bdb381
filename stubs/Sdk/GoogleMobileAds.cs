// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): an ad loads on the next frame when the device is
// online and its unit id is not empty, else AdFailedToLoad fires; a shown interstitial is used up.
using System;
using Stubs;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// The device id is only logged here; the Google Mobile Ads builder keeps it in the
            /// request it builds.
            /// </summary>
            public Builder AddTestDevice(string deviceId)
            {
                Debug.Log("AdRequest.Builder::AddTestDevice() > " + deviceId);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public abstract class MobileAd
    {
        private readonly string m_adUnitId;
        protected bool m_loaded;

        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosed;
        public event EventHandler<EventArgs> AdLeftApplication;

        protected MobileAd(string adUnitId)
        {
            m_adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            bool online = Device.Online;
            PlayerLoop.Post(() => {
                m_loaded = online && !string.IsNullOrEmpty(m_adUnitId);
                if (m_loaded)
                    AdLoaded?.Invoke(this, EventArgs.Empty);
                else
                    AdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = online ? "No fill" : "Network Error" });
            });
        }

        protected void Present()
        {
            Debug.Log(GetType().Name + "::Show() > " + m_adUnitId);
            PlayerLoop.Post(() => {
                AdOpened?.Invoke(this, EventArgs.Empty);
                if (Device.Viewer == Viewer.Clicks)
                    AdLeftApplication?.Invoke(this, EventArgs.Empty);
                AdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public class InterstitialAd : MobileAd
    {
        public InterstitialAd(string adUnitId) : base(adUnitId) { }

        public bool IsLoaded() { return m_loaded; }

        public void Show()
        {
            if (m_loaded)
            {
                m_loaded = false;
                Present();
            }
        }
    }

    public class BannerView : MobileAd
    {
        private readonly AdPosition m_position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId)
        {
            m_position = position;
        }

        /// <summary>
        /// These three methods only log in this stub; in Google Mobile Ads they show, hide and free
        /// the native banner view.
        /// </summary>
        public void Show() { Debug.Log("BannerView::Show() > " + m_position); }
        public void Hide() { Debug.Log("BannerView::Hide() > " + m_position); }
        public void Destroy() { Debug.Log("BannerView::Destroy() > " + m_position); }
    }
}
