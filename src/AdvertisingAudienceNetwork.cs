/*
 * Wraps one Audience Network interstitial, for a single placement id, behind the shared
 * advertising interfaces. Initializate registers any hashed test devices, creates the ad,
 * subscribes its handlers, optionally starts a load and then marks the component initialized. Ad
 * events go to the last listener passed to Show or Fetch, and loads also go to the initialization
 * listener. A click marks the display finished, so dismissal reports Closed without Skipped.
 */
using UnityEngine;
using ZenbeVik.AudienceNetwork;


namespace ZenbeVik
{
	[RequireComponent(typeof(Advertising))]
	public class AdvertisingAudienceNetwork : SingletonDontDestroy<AdvertisingAudienceNetwork>, IAdvertising, IAdvertisingInterstitial
	{
		[Header("Configuration Advertising AudienceNetwork:")]
	
		public bool actived;
		public bool disabledAutomaticFetchInterstitial;
		
		[Header(" * Get device hashed id : 'adb logcat -s AdSettings'")]
		[Header("Configuration Test Device:")]
		public bool enabledTestDevice;
		public string[] hashedsIdDevices;
		
		private int id = Advertising.FACEBOOK;
		public string AudienceNetworkPlacementId   = "xxxxxxxxxxxxxxx_xxxxxxxxxxxxxxx";
		
		private bool m_initializer;
		private bool m_finishedInterstinal;
		private AdvertisingEvent m_eventAdvertising;
		private AdvertisingEvent m_event;
		private InterstitialAd m_interstitial;
		
		// ------------------------------------------------------------
		// Features
		// -----------------
		public int Id { get { return id; } }
		
		public bool Actived { get { return actived; } set { actived = value; } }
		
		public bool DisabledAutomaticFetchInterstitial { get { return disabledAutomaticFetchInterstitial; } set { disabledAutomaticFetchInterstitial = value; } }

		/// <summary>
		/// This reads and writes actived itself, not a separate flag. Only Initializate tests
		/// actived, so changing it matters only before that call.
		/// </summary>
		public bool EnabledInterstitial { get { return actived; } set { actived = value; } }
		
		public void Initializate(AdvertisingEvent e)
		{
			m_eventAdvertising = e;
			
			if(actived)
			{	
				Debug.Log("AdvertisingAudienceNetwork::Initializate()");
					
				if(enabledTestDevice){

					foreach( string hashedId  in hashedsIdDevices){
						// Test devices are registered before the ad is created and its first load
						// requested.
						AdSetting.addTestDevice(hashedId);
					}
				}

				// The ad is only created when actived, so Fetch and Show before Initializate
				// load and show nothing.
				m_interstitial = new InterstitialAd(AudienceNetworkPlacementId);
				m_interstitial.OnError += OnError;
				m_interstitial.OnAdClicked += OnAdClicked;
				m_interstitial.OnAdLoaded += OnAdLoaded;
				m_interstitial.OnInterstitialDismissed += OnInterstitialDismissed;
				m_interstitial.OnInterstitialDisplayed += OnInterstitialDisplayed;
				
				
				if(!disabledAutomaticFetchInterstitial)
				{
					m_interstitial.LoadInterstitiaAd();
				}
				
				m_initializer = true;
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
				m_event = e;
			}

			if(isAvailableInterstitial()){
				// Returns the ad's own show result, so a refused show gives false without a Failed
				// callback.
				return m_interstitial.ShowInterstitiaAd();
			}
			else{
				if(m_event != null && m_event.CallbackResult != null){
					m_event.CallbackResult(new EventResult(EventTypes.Failed, this));
				}						
			}
			
			return false;
		}
		
		public void FetchInterstitial(AdvertisingEvent e = null)
		{
			if(e != null){
				m_event = e;
			}

			if(!isAvailableInterstitial()){
				if(m_interstitial != null){
					m_interstitial.LoadInterstitiaAd();
				}
			}
			else if(m_initializer && m_event != null && m_event.CallbackResult != null){
				m_event.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}
		}
		
		public bool isAvailableInterstitial()
		{
			// No null test is needed: m_initializer turns true only after m_interstitial is
			// created, and the && stops first.
			return m_initializer && m_interstitial.isAdLoaded();
		}
		
		private void OnError(AdError error)
		{
			Debug.Log("AdvertisingAudienceNetwork::Interstitial::OnError() > event received");
			Debug.Log(" code: " + error.getErrorCode());
			Debug.Log(" message: " + error.getErrorMessage());

			if(m_event != null && m_event.CallbackResult != null){
				// Any error, whether from loading or showing, is reported as Failed rather than
				// FetchFailed.
				m_event.CallbackResult(new EventResult(EventTypes.Failed, this));
			}
		}
		
		private void OnAdLoaded()
		{
			if(m_eventAdvertising != null && m_eventAdvertising.CallbackResult != null){
				m_eventAdvertising.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}
			
			if(m_event != null && m_event.CallbackResult != null){
				m_event.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}
		}
		
		private void OnAdClicked()
		{
			if(m_event != null && m_event.CallbackResult != null){
				m_finishedInterstinal = true;
				m_event.CallbackResult(new EventResult(EventTypes.Finished, this));
			}
		}
		
		private void OnInterstitialDisplayed()
		{
			if(m_event != null && m_event.CallbackResult != null){
				m_event.CallbackResult(new EventResult(EventTypes.Opened, this));
			}
		}
		
		private void OnInterstitialDismissed()
		{
			if(m_event != null && m_event.CallbackResult != null){
				// A dismissal without an earlier click gives Skipped then Closed; the flag is then
				// cleared for the next display.
				if(!m_finishedInterstinal){
					m_event.CallbackResult(new EventResult(EventTypes.Skipped, this));
				}
				
				m_event.CallbackResult(new EventResult(EventTypes.Closed, this));
			}
			
			m_finishedInterstinal = false;
		}
	}
}
