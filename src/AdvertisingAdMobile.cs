/*
 * Wraps the Google Mobile Ads banner and interstitial behind the shared advertising interfaces.
 * Initializate builds one AdRequest.Builder, with any test devices, and every later load reuses
 * it; it then marks the component initialized and, if interstitials are enabled, creates the
 * interstitial. SDK events come back through the handlers at the bottom, which pass EventResult
 * values to up to three listeners: the one given at initialization, the last one passed to an
 * interstitial call and the last one passed to a banner call. ConfigurateBanner must run before
 * the other banner calls do anything. updateOverlap turns the banner's shown state into player
 * padding.
 */
using UnityEngine;
using System;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using ZenbeVik.Unity;


namespace ZenbeVik
{
	[RequireComponent(typeof(Advertising))]
	public class AdvertisingAdMobile : SingletonDontDestroy<AdvertisingAdMobile>, IAdvertising, IAdvertisingBanner, IAdvertisingInterstitial
	{
		[Header("Configuration Advertising AdMobile:")]
		public bool actived;
		public bool disabledAutomaticFetchInterstitial;
		public bool disabledAutomaticFetchBanner;
		public bool disabledOverlapBanner;

		[Space(10)]
		[Header("Configuration Advertising Enabled:")]
		public bool enabledInterstitial;
		public bool enabledBanner;

		[Header("Configuration Test Device:")]
		[Space(10)]
		public bool AdMobileEnabledTestDevice;
		public string[] AdMobileTestDevices;

		private int id =  Advertising.ADMOBILE;
		public string AdMobileBannerId   = "ca-app-pub-xxxxxxxxxxxxxxxx/hhhhhhhhhh";
		public string AdMobileInterstitialId  = "ca-app-pub-xxxxxxxxxxxxxxxx/hhhhhhhhhh";

		private bool m_finished;

		private bool m_initializer;
		private AdvertisingEvent m_eventAdvertising;
		private AdvertisingEvent m_eventInterstitial;
		private AdvertisingEvent m_eventBanner;
		private bool m_availableBanner;
		private bool m_showBanner;
		private BannerPosition m_positionBanner;
		private BannerView m_banner;
		private InterstitialAd m_interstitial;
		private AdRequest.Builder m_adMobileBuilder;

		// ------------------------------------------------------------
		// Features
		// -----------------
		public int Id { get { return id; } }

		public bool Actived { get { return actived; } set { actived = value; } }

		public bool DisabledAutomaticFetchInterstitial { get { return disabledAutomaticFetchInterstitial; } set { disabledAutomaticFetchInterstitial = value; } }

		public bool DisabledAutomaticFetchBanner { get { return disabledAutomaticFetchBanner; } set { disabledAutomaticFetchBanner = value; } }
		
		/// <summary>
		/// The setter calls updateOverlap so the player padding follows the new value at once, not
		/// at the next show or hide.
		/// </summary>
		public bool DisabledOverlapBanner { get { return disabledOverlapBanner; } set { disabledOverlapBanner = value; updateOverlap(); } }
		
		public bool EnabledInterstitial { 
			get { return enabledInterstitial; } 
			set {
				enabledInterstitial = value;
				
				// Turning interstitials on after initialization creates the ad lazily; the null
				// test keeps a second InterstitialAd, and a second set of handler subscriptions,
				// from being made.
				if(actived && enabledInterstitial && m_initializer && m_interstitial == null){
					InitializateInterestinal();
				}
			}
		}
		
		public bool EnabledBanner { get { return enabledBanner; } set { enabledBanner = value; } }


		public void Initializate(AdvertisingEvent e)
		{
			m_eventAdvertising = e;
			
			if(actived){
				Debug.Log("AdvertisingAdMobile::Initializate()");

				m_adMobileBuilder = new AdRequest.Builder();
				
				if(AdMobileEnabledTestDevice){
					// Both this id and the configured ones are added to the shared builder, so
					// every request built later carries them.
					m_adMobileBuilder.AddTestDevice("SIMULATOR");

					foreach(string idTest in AdMobileTestDevices){
						m_adMobileBuilder.AddTestDevice(idTest);
					}
				}

				// Set before the interstitial is created, because isAvailableInterstitial and the
				// EnabledInterstitial setter both test it.
				m_initializer = true;
				
				if(enabledInterstitial){
					InitializateInterestinal();
				}
			}
		}

		/// <summary>
		/// Creates the single interstitial object and subscribes its handlers; later loads,
		/// including the reloads after close, reuse this object rather than making a new one.
		/// </summary>
		protected void InitializateInterestinal(){
			m_interstitial = new InterstitialAd(AdMobileInterstitialId);
			m_interstitial.AdOpened += AdOpenedInterstitial;
			m_interstitial.AdFailedToLoad += AdFailedToLoadInterstitial;
			m_interstitial.AdLoaded += AdLoadedInterstitial;
			m_interstitial.AdClosed += AdClosedInterstitial;
			m_interstitial.AdLeftApplication += AdLeftApplicationInterstitial;
			
			if(!disabledAutomaticFetchInterstitial){
				FetchInterstitial();
			}
		}

		public bool isInitializer(){
			return m_initializer;
		}

		// INTERSTITIAL
		public bool ShowInterstitial(AdvertisingEvent e = null)
		{
			// A null argument keeps the previous listener, so callers can show without
			// re-registering.
			if(e != null){
				m_eventInterstitial = e;
			}
			
			// A missing ad is reported as Failed at once and false is returned; a successful show
			// reports its outcome later through the Opened and Closed handlers.
			if(isAvailableInterstitial()){
				m_interstitial.Show();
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
			
			// An ad that is already loaded is not reloaded; FetchSuccess is reported immediately
			// instead. Otherwise the result arrives later through AdLoaded or AdFailedToLoad.
			if(!isAvailableInterstitial()){
				// Nothing loads until the interstitial exists, that is after Initializate with
				// interstitials enabled.
				if(m_interstitial != null){
					m_interstitial.LoadAd(m_adMobileBuilder.Build());
				}
			}
			else if(m_initializer && m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null){
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}
			
		}

		public bool isAvailableInterstitial()
		{
			// All three tests are needed: the object exists only after initialization with
			// interstitials enabled, and IsLoaded is false until a load succeeds.
			return m_initializer && m_interstitial != null && m_interstitial.IsLoaded();
		}

		// BANNER
		public bool ConfigurateBanner(BannerPosition position, AdvertisingEvent e = null)
		{
			try{
				
				if(e != null){
					m_eventBanner = e;
				}
				
				// The old banner is hidden if shown and destroyed, so only one BannerView exists
				// at a time.
				if(m_banner != null){
					if(m_showBanner){
						m_banner.Hide();
					}
					
					m_banner.Destroy();
				}
				
				m_positionBanner = position;
				// Reset before updateOverlap so the padding of the new position is cleared rather
				// than reserved; the new banner has not loaded yet.
				m_showBanner = false;
				m_availableBanner = false;
				updateOverlap();
				
				// The cast maps by underlying integer value, so BannerPosition's members must line
				// up with AdPosition's.
				m_banner = new BannerView(AdMobileBannerId, AdSize.Banner, (AdPosition)m_positionBanner);
				m_banner.AdOpened += AdOpenedBanner;
				m_banner.AdFailedToLoad += AdFailedToLoadBanner;
				m_banner.AdLoaded += AdLoadedBanner;
				m_banner.AdClosed += AdClosedBanner;
				m_banner.AdLeftApplication += AdLeftApplicationBanner;
				// Hidden straight away so a loaded banner stays invisible until ShowBanner is
				// called.
				m_banner.Hide();
				
				if(!disabledAutomaticFetchBanner){
					FetchBanner();
				}
				
				return true;
			}
			catch(Exception){}
			
			// Any exception, including one thrown by the automatic fetch, ends here and leaves no
			// banner configured, so isConfigurateBanner then returns false.
			m_banner = null;
			return false;
		}
		

		
		public bool isConfigurateBanner()
		{
			return m_banner != null;
		}
		
		/// <summary>
		/// Reserves the banner height as padding on the edge where the banner sits only while it is
		/// shown and overlap is disabled; otherwise that edge is set to 0. The other three edges
		/// are passed through from their current values. For example, a shown Bottom banner with
		/// overlap disabled sets bottom padding to getHeightBanner(), and hiding it sets bottom
		/// padding back to 0. A position outside the six listed leaves the padding untouched.
		/// </summary>
		private void updateOverlap(){

			if(m_showBanner && disabledOverlapBanner){
				
				switch(m_positionBanner){
					case BannerPosition.Bottom:
					case BannerPosition.BottomLeft:
					case BannerPosition.BottomRight: UnityPlayerResizable.setPaddingDp(UnityPlayerResizable.PaddingDpLeft, UnityPlayerResizable.PaddingDpTop, UnityPlayerResizable.PaddingDpRight, getHeightBanner()); break;
						
					case BannerPosition.Top:
					case BannerPosition.TopLeft:
					case BannerPosition.TopRight: UnityPlayerResizable.setPaddingDp(UnityPlayerResizable.PaddingDpLeft, getHeightBanner(), UnityPlayerResizable.PaddingDpRight, UnityPlayerResizable.PaddingPxBottom); break;
				}
			}
			else{
				switch(m_positionBanner){
					case BannerPosition.Bottom:
					case BannerPosition.BottomLeft:
					case BannerPosition.BottomRight: UnityPlayerResizable.setPaddingDp(UnityPlayerResizable.PaddingDpLeft, UnityPlayerResizable.PaddingDpTop, UnityPlayerResizable.PaddingDpRight, 0); break;
						
					case BannerPosition.Top:
					case BannerPosition.TopLeft:
					case BannerPosition.TopRight: UnityPlayerResizable.setPaddingDp(UnityPlayerResizable.PaddingDpLeft, 0, UnityPlayerResizable.PaddingDpRight, UnityPlayerResizable.PaddingPxBottom); break;
				}
			}
		}
		
		public bool ShowBanner()
		{
			// A banner that has not loaded is never shown; the shown flag is cleared only when
			// there is no banner, so a visible one can still be hidden.
			if(m_banner != null && !m_showBanner && isAvailableBanner()){
				m_banner.Show();
				m_showBanner = true;
				updateOverlap();
				return true;
			}
			else if(m_banner == null){
				m_showBanner = false;
			}
			
			return false;
		}
		
		public void HideBanner()
		{
			if(m_banner != null  && m_showBanner){
				m_banner.Hide();
				m_showBanner = false;
				updateOverlap();
			}
		}
		
		public bool isShowBanner()
		{
			// A banner counts as showing only if it also loaded.
			return m_banner != null && m_showBanner && m_availableBanner;
		}
		
		public void FetchBanner()
		{
			if(m_banner != null){
				if(!isAvailableBanner()){
					m_banner.LoadAd(m_adMobileBuilder.Build());
				}
				else if(m_eventBanner != null && m_eventBanner.CallbackResult != null){
					m_eventBanner.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
				}
			}

		}
		
		public bool isAvailableBanner()
		{
			return m_banner != null && m_availableBanner;
		}

		public int  getHeightBanner(){

			if(m_banner != null){
				// Every banner is made with AdSize.Banner, so its fixed height is the answer
				// whatever the position.
				return AdSize.Banner.Height;
			}
			
			return 0;
		}

		// ADMOBILE CALLBACKS INTERSTITIAL
		protected void AdOpenedInterstitial(object sender, EventArgs args)
		{
			if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null){
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.Opened, this));
			}
		}
		
		protected void AdLoadedInterstitial(object sender, EventArgs args)
		{
			if(m_eventAdvertising != null && m_eventAdvertising.CallbackResult != null){
				m_eventAdvertising.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}
			
			if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null){
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}
		}
		
		protected void AdFailedToLoadInterstitial(object sender, AdFailedToLoadEventArgs args)
		{
			if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null){
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.FetchFailed, this));
			}
		}
		
		/// <summary>
		/// The reload is started before the listener hears Closed, so a new ad is on its way for
		/// the next show.
		/// </summary>
		protected void AdClosedInterstitial(object sender, EventArgs args)
		{
			if(!disabledAutomaticFetchInterstitial){
				FetchInterstitial();
			}
			
			if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null){
				// m_finished is set only if the user left the app from the ad during this display.
				// So a plain dismissal gives Skipped then Closed, and a click-through gives
				// Finished, then only Closed on return. The flag is cleared for the next display.
				if(!m_finished){
					m_eventInterstitial.CallbackResult(new EventResult(EventTypes.Skipped, this));
				}

				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.Closed, this));
			}
			
			m_finished = false;
		}
		
		protected void AdLeftApplicationInterstitial(object sender, EventArgs args)
		{
			if(!disabledAutomaticFetchInterstitial){
				FetchInterstitial();
			}
			
			if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null){
				m_finished = true;
				m_eventInterstitial.CallbackResult(new EventResult(EventTypes.Finished, this));
			}
		}


		// ADMOBILE CALLBACKS BANNER
		protected void AdOpenedBanner(object sender, EventArgs args)
		{
			if(m_eventBanner != null && m_eventBanner.CallbackResult != null){
				m_eventBanner.CallbackResult(new EventResult(EventTypes.Opened, this));
			}
		}
		
		protected void AdLoadedBanner(object sender, EventArgs args)
		{
			// The only place this flag turns true; ShowBanner and isShowBanner depend on it.
			m_availableBanner = true;
			
			if(m_eventBanner != null && m_eventBanner.CallbackResult != null){
				m_eventBanner.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
			}
		}
		
		protected void AdFailedToLoadBanner(object sender, AdFailedToLoadEventArgs args)
		{
			// A failed load clears availability, so ShowBanner refuses until a later load
			// succeeds.
			m_availableBanner = false;
			
			if(m_eventBanner != null && m_eventBanner.CallbackResult != null){
				m_eventBanner.CallbackResult(new EventResult(EventTypes.FetchFailed, this));
			}
		}
		
		protected void AdClosedBanner(object sender, EventArgs args)
		{
			if(m_eventBanner != null && m_eventBanner.CallbackResult != null){
				m_eventBanner.CallbackResult(new EventResult(EventTypes.Closed, this));
			}
		}
		
		protected void AdLeftApplicationBanner(object sender, EventArgs args)
		{
			if(m_eventBanner != null && m_eventBanner.CallbackResult != null){
				m_eventBanner.CallbackResult(new EventResult(EventTypes.Finished, this));
			}
		}
	}
}
