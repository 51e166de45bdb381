/*
 * Creates the Java interstitial from the plugin's activity context and a placement id, and
 * attaches a proxy as its listener. Load, show and loaded-state calls go straight to the Java
 * object. The Java side calls back into the proxy, which raises the matching C# event on the
 * wrapper.
 */
using System;
using UnityEngine;

namespace ZenbeVik.AudienceNetwork {
	/// <summary>
	/// Wraps the Java com.facebook.ads.InterstitialAd; its listener's calls come back as the events below.
	/// </summary>
	public class InterstitialAd {
		private static readonly String CLASS = "com.facebook.ads.InterstitialAd";

		public event Action<AdError> OnError;
		public event Action OnAdClicked;
		public event Action OnAdLoaded;
		public event Action OnInterstitialDismissed;
		public event Action OnInterstitialDisplayed;

		public InterstitialAd(String placementId) {
			jo_interstitial = new AndroidJavaObject(CLASS, Singleton<Plugin>.Instance.ActivityContext, placementId);
			// The listener is attached before any load, so events for every later load reach the
			// C# events.
			jo_interstitial.Call("setAdListener", new InterstitialAdListener(this));
		}

		public void LoadInterstitiaAd() {
			jo_interstitial.Call("loadAd");
		}

		public bool ShowInterstitiaAd() {
			// The result is the Java show's answer, so it is false when nothing could be shown.
			return jo_interstitial.Call<bool>("show");
		}

		public bool isAdLoaded() {
			return jo_interstitial.Call<bool>("isAdLoaded");
		}

		private AndroidJavaObject jo_interstitial;

		/// <summary>
		/// Proxy for the Java InterstitialAdListener, so method names must match the Java ones exactly.
		/// </summary>
		private class InterstitialAdListener : AndroidJavaProxy {
			public InterstitialAdListener(InterstitialAd ad) : base("com.facebook.ads.InterstitialAdListener") {
				m_ad = ad;
			}

			/// <summary>
			/// The Java error object is wrapped in an AdError, which reads the code and message
			/// only when asked.
			/// </summary>
			public void onError(AndroidJavaObject ad, AndroidJavaObject error) {
				// Each callback checks for subscribers, so with none the Java call is silently
				// dropped.
				if(m_ad.OnError != null) m_ad.OnError(new AdError(error));
			}

			public void onAdLoaded(AndroidJavaObject ad) {
				if(m_ad.OnAdLoaded != null) m_ad.OnAdLoaded();
			}

			public void onAdClicked(AndroidJavaObject ad) {
				if(m_ad.OnAdClicked != null) m_ad.OnAdClicked();
			}

			public void onInterstitialDisplayed(AndroidJavaObject ad) {
				if(m_ad.OnInterstitialDisplayed != null) m_ad.OnInterstitialDisplayed();
			}

			public void onInterstitialDismissed(AndroidJavaObject ad) {
				if(m_ad.OnInterstitialDismissed != null) m_ad.OnInterstitialDismissed();
			}

			private InterstitialAd m_ad;
		}
	}
}
