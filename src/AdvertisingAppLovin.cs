/*
 * Drives the AppLovin plugin for interstitials and rewarded videos through its static calls.
 * Initializate sets the keys and the listener name, starts the SDK, starts the automatic fetches
 * and only then marks the component initialized. The plugin reports back with string messages to
 * this GameObject, which onAppLovinEventReceived turns into EventResult calls on the interstitial
 * and video listeners. Click and reward flags decide whether a later close is reported as Skipped.
 */
using UnityEngine;
using System;
using ZenbeVik.Unity;
using ZenbeVik.Utility;


namespace ZenbeVik
{
	[RequireComponent(typeof(Advertising))]
	public class AdvertisingAppLovin : SingletonDontDestroy<AdvertisingAppLovin>, IAdvertising, IAdvertisingInterstitial, IAdvertisingVideo
	{
		[Header("Configuration Advertising AppLovin:")]
		[Header(" * La activación del Test Mode se realiza desde la web.")]
		public bool actived;
		public bool disabledAutomaticFetchInterstitial;
		public bool disabledAutomaticFetchVideo;

		[Header("Configuration Advertising Enabled:")]
		[Space(10)]
		public bool enabledInterstitial;
		public bool enabledVideo;

		private int id = Advertising.APPLOVIN;
		public string AppLovinSdkKey = "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx";
		public string AppLovinReportKey = "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx";

		private bool m_videoOverQuota;
		private bool m_initializer;
		private bool m_finishedInterstinal;
		private bool m_finishedVideo;
		private AdvertisingEvent m_eventAdvertising;
		private AdvertisingEvent m_eventInterstitial;
		private AdvertisingEvent m_eventVideo;

		// ------------------------------------------------------------
		// Features
		// -----------------

		public int Id { get { return id; } }
		
		public bool Actived { get { return actived; } set { actived = value; } }
		
		public bool DisabledAutomaticFetchInterstitial { get { return disabledAutomaticFetchInterstitial; } set { disabledAutomaticFetchInterstitial = value; } }
		
		public bool DisabledAutomaticFetchVideo { get { return disabledAutomaticFetchVideo; } set { disabledAutomaticFetchVideo = value; } }

		public bool EnabledInterstitial { get { return enabledInterstitial; } set { enabledInterstitial = value; } }
		
		public bool EnabledVideo { get { return enabledVideo; } set { enabledVideo = value; } }

		public void Initializate(AdvertisingEvent e){
			m_eventAdvertising = e;
			
			if(actived){
				Debug.Log("AdvertisingAppLovin::Initializate()");

				AppLovin.SetSdkKey (AppLovinSdkKey);
				// The plugin addresses its messages to the GameObject by this name;
				// onAppLovinEventReceived is their receiver.
				AppLovin.SetUnityAdListener(gameObject.name);
				AppLovin.SetRewardedVideoUsername(Account.getGoogleAccount());
				AppLovin.InitializeSdk();
			
				if(!disabledAutomaticFetchInterstitial && enabledInterstitial){
					FetchInterstitial();
				}
				
				if(!disabledAutomaticFetchVideo && enabledVideo){
					FetchVideo();
				}
			
				// Set after the initial fetches, so those calls see nothing available and always
				// request a preload rather than reporting FetchSuccess.
				m_initializer = true;
			}
		}
		
		public bool isInitializer(){
			return m_initializer;
		}
		
		// INTERSTITIAL
		public bool ShowInterstitial(AdvertisingEvent e = null)
		{
			if(e != null){
				m_eventInterstitial = e;
			}

			if(isAvailableInterstitial()){
				AppLovin.ShowInterstitial();
				return true;
			}
			else{
				if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null){
					m_eventInterstitial.CallbackResult(new EventResult(EventTypes.Failed, this));
				}						
			}

			return false;
		}
		
		public void FetchInterstitial(AdvertisingEvent e = null)
		{
			if(e != null){
				m_eventInterstitial = e;
			}

			if(!isAvailableInterstitial()){
				AppLovin.PreloadInterstitial();
			}
			else if(m_initializer && m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null){
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}
		}

		public bool isAvailableInterstitial()
		{
			// Availability is read from the plugin on each call; nothing about loading is cached
			// here.
			return m_initializer && AppLovin.HasPreloadedInterstitial();
		}

		// VIDEO
		public bool ShowVideo(AdvertisingEvent e = null)
		{	
			if(e != null){
				m_eventVideo = e;
			}

			if(isAvailableVideo()){
				AppLovin.ShowRewardedInterstitial ();
				return true;
			}
			else{
				if(m_eventVideo != null && m_eventVideo.CallbackResult != null){
					m_eventVideo.CallbackResult(new EventResult(EventTypes.Failed, this));
				}
			}
			
			return false;
		}

		public void FetchVideo(AdvertisingEvent e = null)
		{
			if(e != null){
				m_eventVideo = e;
			}

			// When a video is already loaded, FetchSuccess goes to both the initialization
			// listener and the video listener, and nothing is reloaded.
			if(!isAvailableVideo()){
				AppLovin.LoadRewardedInterstitial();
			}
			else{
				if(m_eventAdvertising != null && m_eventAdvertising.CallbackResult != null){
					m_eventAdvertising.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
				}
				
				if(m_eventVideo != null && m_eventVideo.CallbackResult != null){
					m_eventVideo.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
				}
			}
		}
		
		public bool isAvailableVideo()
		{
			// Once the over-quota message sets m_videoOverQuota, nothing in this class clears it,
			// so videos stay unavailable for the life of this component.
			return m_initializer && !m_videoOverQuota && AppLovin.IsPreloadedInterstitialVideo();
		}

		/// <summary>
		/// Each test is a separate if, so every branch whose test matches runs. Most match by
		/// substring, while the interstitial load failure and click match the whole message
		/// exactly.
		/// </summary>
		public void onAppLovinEventReceived(string ev){

			if (ev.Contains ("DISPLAYEDINTER") && m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.Opened, this));
			}

			if (ev.Contains ("HIDDENINTER")) {
				if (!disabledAutomaticFetchInterstitial) {
					FetchInterstitial();
				}
			
				if (m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
					// A click during this display sets m_finishedInterstinal, so the close then
					// sends only Closed; without one, Skipped comes first. The flag is cleared for
					// the next display either way.
					if (!m_finishedInterstinal) {
						m_eventInterstitial.CallbackResult (new EventResult (EventTypes.Skipped, this));
					}

					m_eventInterstitial.CallbackResult (new EventResult (EventTypes.Closed, this));
				}

				m_finishedInterstinal = false;
			}

			if (ev.Contains ("LOADEDINTER") && m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}

			if (String.Equals (ev, "LOADINTERFAILED") && m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.FetchFailed, this));
			}

			if (String.Equals (ev, "CLICKED") && m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
				// Only the interstitial listener hears the click; it marks the display as
				// finished.
				m_finishedInterstinal = true;
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.Finished, this));
			}

			// --------------------------

			if (ev.Contains ("REWARDOVERQUOTA")) {
				// Also reported to the video listener as Failed, and it blocks every later
				// isAvailableVideo check.
				m_videoOverQuota = true;
				
				if (m_eventVideo != null && m_eventVideo.CallbackResult != null) {
					m_eventVideo.CallbackResult(new EventResult(EventTypes.Failed, this));
				}
			}

			if (ev.Contains ("REWARDAPPROVEDINFO") && m_eventVideo != null && m_eventVideo.CallbackResult != null) {
				// The reward approval makes the following close skip the Skipped result.
				m_finishedVideo = true;
				m_eventVideo.CallbackResult(new EventResult(EventTypes.Finished, this));
			}

			if (ev.Contains ("LOADEDREWARDED") && m_eventVideo != null && m_eventVideo.CallbackResult != null) {
				m_eventVideo.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}

			if (ev.Contains ("LOADREWARDEDFAILED") && m_eventVideo != null && m_eventVideo.CallbackResult != null) {
				m_eventVideo.CallbackResult(new EventResult(EventTypes.FetchFailed, this));
			}

			if (ev.Contains ("HIDDENREWARDED")) {

				if(!disabledAutomaticFetchVideo){
					// The refetch runs before the listener hears the close, as with interstitials.
					FetchVideo();
				}
				
				if (m_eventVideo != null && m_eventVideo.CallbackResult != null) {
				
					if (!m_finishedVideo) {
						m_eventVideo.CallbackResult (new EventResult (EventTypes.Skipped, this));
					}

					m_eventVideo.CallbackResult (new EventResult (EventTypes.Closed, this));
				}

				m_finishedVideo = false;
			}
		}
	}
}
