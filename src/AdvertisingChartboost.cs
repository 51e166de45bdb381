/*
 * Starts the Chartboost SDK at most once and reports its interstitial events to two listeners.
 * Advertising passes a listener on each call to Initializate. The SDK starts only when actived and
 * cact are set and SDK_INIT is at least build. Once started, it subscribes the handlers below to
 * the SDK events and, unless automatic fetching is disabled, caches the first interstitial.
 * ShowInterstitial and FetchInterstitial keep the last non-null listener they were given.
 * Successful caches go to both listeners; every other event goes only to the interstitial
 * listener. The click and close handlers share m_finished to decide whether to report Skipped.
 */
using UnityEngine;
using ChartboostSDK;
using ZenbeVik.Utility;


namespace ZenbeVik
{
	/// <summary>
	/// Singleton wrapper over Chartboost interstitials; the web service decides whether it starts, from the
	/// device's API level (build) and its switch (cact).
	/// </summary>
	[RequireComponent(typeof(Advertising))]
	public class AdvertisingChartboost : ChartboostSingletonDontDestroy<AdvertisingChartboost>, IAdvertising, IAdvertisingInterstitial
	{
		[Header("Configuration Advertising Chartboost:")]
		public bool actived;
		public bool disabledAutomaticFetchInterstitial;

		[Header("Configuration Web Service:")]
		public int build;
		public float[] values;
		public bool cact;

		private int id = Advertising.CHARTBOOST;
		public string ChartboostAppId = "xxxxxxxxxxxxxxxxxxxxxxxx";
		public string ChartboostAppSignature = "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx";

		/// <summary>
		/// Set by a click and read by the close handler, which clears it after each close.
		/// </summary>
		private bool m_finished;
		private bool m_initializer;
		/// <summary>
		/// This listener receives only FetchSuccess from DidCacheInterstitial, so Advertising hears
		/// about every cached ad.
		/// </summary>
		private AdvertisingEvent m_eventAdvertising;
		/// <summary>
		/// This listener receives every interstitial event; a null argument to Show or Fetch keeps
		/// the previous one.
		/// </summary>
		private AdvertisingEvent m_eventInterstitial;

		// ------------------------------------------------------------
		// Features
		// -----------------
		public int Id { get { return id; } }

		public bool Actived { get { return actived; } set { actived = value; } }

		public bool DisabledAutomaticFetchInterstitial { get { return disabledAutomaticFetchInterstitial; } set { disabledAutomaticFetchInterstitial = value; } }

		/// <summary>
		/// Enabling interstitials is the same flag as actived.
		/// </summary>
		public bool EnabledInterstitial { get { return actived; } set { actived = value; } }

		/// <summary>
		/// Called by Advertising on each connect, and again once the web service has set build and cact;
		/// the SDK starts once.
		/// </summary>
		public void Initializate(AdvertisingEvent e)
		{
			// The listener is stored even when the SDK does not start, so the most recent one gets
			// later cache reports.
			m_eventAdvertising = e;

			// For example, with build 21 and SDK_INIT 23 the SDK starts; with build 24 it waits
			// until a later call with a lower build.
			if(actived && cact && !m_initializer && Build.VERSION.SDK_INIT >= build){
				Debug.Log("AdvertisingChartboost::Initializate()");

				CreateWithAppId(ChartboostAppId, ChartboostAppSignature);
				didCacheInterstitial += DidCacheInterstitial;
				didFailToLoadInterstitial += DidFailToLoadInterstitial;
				didDisplayInterstitial += DidDisplayInterstitial;
				didClickInterstitial += DidClickInterstitial;
				didCloseInterstitial += DidCloseInterstitial;
				// A dismiss goes to the close handler, so a click followed by a dismiss reports
				// Finished and then Closed.
				didDismissInterstitial += DidCloseInterstitial;

				// Setting this flag stops a later call from starting the SDK again and subscribing
				// every handler a second time.
				m_initializer = true;

				if(!disabledAutomaticFetchInterstitial){
					FetchInterstitial();
				}
			}
		}

		public bool isInitializer()
		{
			return m_initializer;
		}

		// INTERSTITIAL
		public bool ShowInterstitial(AdvertisingEvent e = null)
		{
			if(e != null){
				m_eventInterstitial = e;
			}

			// When nothing is cached, Failed is reported right away and no new fetch is started.
			if(isAvailableInterstitial()){
				showInterstitial(CBLocation.Default);
				return true;
			}
			else if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null){
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.Failed, this));
			}

			return false;
		}

		public void FetchInterstitial(AdvertisingEvent e = null)
		{
			if(e != null){
				m_eventInterstitial = e;
			}

			// When an ad is already cached, FetchSuccess is reported at once and nothing is cached
			// again.
			if(!isAvailableInterstitial()){
				cacheInterstitial(CBLocation.Default);
			}
			else if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null){
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}
		}

		public bool isAvailableInterstitial()
		{
			// Before the SDK starts, this gives false without asking the SDK.
			return m_initializer && hasInterstitial(CBLocation.Default);
		}

		// CHARTBOOST CALLBACKS INTERSTITIAL
		protected void DidCacheInterstitial(CBLocation location)
		{
			// When both fields hold the same listener, it receives FetchSuccess twice.
			if(m_eventAdvertising != null && m_eventAdvertising.CallbackResult != null){
				m_eventAdvertising.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}

			if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null){
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}
		}

		protected void DidFailToLoadInterstitial(CBLocation location, CBImpressionError error)
		{
			if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null){
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.FetchFailed, this));
			}
		}

		protected void DidDisplayInterstitial(CBLocation location)
		{
			if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null){
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.Opened, this));
			}
		}

		protected void DidClickInterstitial(CBLocation location)
		{
			if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null){
				// A click counts as finishing the ad, so the dismiss that follows reports Closed without Skipped.
				m_finished = true;
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.Finished, this));
			}
		}

		protected void DidCloseInterstitial(CBLocation location)
		{
			// The next interstitial is requested before Skipped and Closed are reported.
			if(!disabledAutomaticFetchInterstitial){
				FetchInterstitial();
			}

			if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null){
				// A close with no click first reports Skipped and then Closed.
				if(!m_finished){
					m_eventInterstitial.CallbackResult(new EventResult(EventTypes.Skipped, this));
				}

				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.Closed, this));
			}

			// The flag is cleared even without a listener, so the next ad starts as not finished.
			m_finished = false;
		}
	}
}
