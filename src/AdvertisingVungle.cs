/*
 * Wraps the Vungle SDK as one video ad provider, turning its ad callbacks into EventResult values
 * sent to a listener. Initializate stores the provider listener and, only when actived is set,
 * starts the SDK with VungleId and subscribes the four SDK events; until then isAvailableVideo
 * stays false. ShowVideo and FetchVideo each replace the stored listener m_event when given one.
 * Every SDK callback reports to whichever m_event is current, so results from a playing ad go to
 * the last listener passed in.
 */
using UnityEngine;

namespace ZenbeVik {
	[RequireComponent(typeof(Advertising))]
	public class AdvertisingVungle : SingletonDontDestroy<AdvertisingVungle>, IAdvertising, IAdvertisingVideo {
		
		[Header(" * La activación del Test Mode se realiza desde la web.")]
		[Header("Configuration Advertising Vungle:")]
		public bool actived = false;

		public string VungleId = "xxxxxxxxxxxxxxxxxxxxxxxx";
		
		/// <summary>
		/// Set once Initializate has started the SDK.
		/// </summary>
		private bool m_initializer = false;
		private int id = Advertising.VUNGLE;
		
		private AdvertisingEvent m_eventAdvertising;
		/// <summary>
		/// Receives every playback and fetch result; it is set only by ShowVideo or FetchVideo and
		/// is null until then, so SDK events arriving before either call are dropped.
		/// </summary>
		private AdvertisingEvent m_event;
		
		public int Id {
			get { 
				return id;
			}
		}
		
		public bool Actived {
			set { 
				actived = value;
			}
			get { 
				return actived;
			}
		}
		
		public bool DisabledAutomaticFetchVideo {
			get { 
				return true;
			}
			set { 
			}
		}

		/// <summary>
		/// Shares the actived flag with Actived, so turning video off turns the whole provider off;
		/// changing it after Initializate neither starts nor stops the SDK.
		/// </summary>
		public bool EnabledVideo {
			set { 
				actived = value;
			}
			get { 
				return actived;
			}

		}
		
		public void Initializate (AdvertisingEvent e) {
			m_eventAdvertising = e;
			if(actived) {
				Debug.Log("AdvertisingVungle::Initializate()");

				Vungle.init(VungleId);
				Vungle.onAdStartedEvent += onAdStartedEvent;
				Vungle.onAdEndedEvent += onAdEndedEvent;
				Vungle.onCachedAdAvailableEvent += onCachedAdAvailableEvent;
				Vungle.onAdViewedEvent += onAdViewedEvent;

				m_initializer = true;
			}
		}
		
		public bool isInitializer() {
			return m_initializer;
		}
		
		/// <summary>
		/// Plays the ad when one is available, else reports Failed; a non-null listener replaces the
		/// stored one for later callbacks.
		/// </summary>
		public bool ShowVideo(AdvertisingEvent e=null){
			if(e != null) m_event = e;

			// Needs both a completed Initializate and an ad cached by the SDK; the outcome of the
			// play arrives later through onAdStartedEvent and the other handlers.
			if(isAvailableVideo()) {
				Vungle.playAd();
				return true;
			}
			else if(m_event != null && m_event.CallbackResult != null) {
				// Example: before Initializate, or with nothing cached, the listener gets Failed
				// at once and the method returns false.
				m_event.CallbackResult(new EventResult(EventTypes.Failed, this));
			}

			return false;
		}
		
		public void FetchVideo(AdvertisingEvent e=null){
			if(e != null) m_event = e;

			// The SDK caches on its own; this only reports a video that is already available.
			if(m_event != null && m_event.CallbackResult != null && isAvailableVideo()) {
				m_event.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}
		}
		
		public bool isAvailableVideo(){
			// m_initializer is checked first so the SDK is not queried before Vungle.init has run.
			return m_initializer && Vungle.isAdvertAvailable();
		}

		public void onAdStartedEvent() {
			if(m_event != null && m_event.CallbackResult != null) {
				m_event.CallbackResult(new EventResult(EventTypes.Opened, this));
			}
		}

		public void onAdEndedEvent() {
			if(m_event != null && m_event.CallbackResult != null) {
				m_event.CallbackResult(new EventResult(EventTypes.Closed, this));
			}
		}

		public void onCachedAdAvailableEvent() {
			if(m_event != null && m_event.CallbackResult != null) {
				m_event.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}
		}

		/// <summary>
		/// Reports Finished when the first value reaches the second, else Skipped: 30 of 30 gives
		/// Finished, 12 of 30 gives Skipped.
		/// </summary>
		public void onAdViewedEvent(double init, double total) {
			if(m_event != null && m_event.CallbackResult != null) {
				if(init >= total) {
					m_event.CallbackResult(new EventResult(EventTypes.Finished, this));
				}
				else{
					m_event.CallbackResult(new EventResult(EventTypes.Skipped, this));
				}
			}
		}
	}
}
