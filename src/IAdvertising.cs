/*
 * Defines the contracts an ad provider implements: a base interface with an identifier, an active
 * flag and initialization that takes an AdvertisingEvent, extended separately by banner,
 * interstitial and video interfaces, so one provider class can implement any combination of them.
 */
using UnityEngine;

namespace ZenbeVik{
	public enum BannerPosition{Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight}
	public enum EventTypes{FetchFailed, FetchSuccess, Failed, Opened, Skipped, Finished, Closed}
	
	public interface IAdvertising{
		int Id {get;}
		bool Actived {get; set;}
		
		void Initializate (AdvertisingEvent e);
		bool isInitializer ();
	}

	public interface IAdvertisingBanner : IAdvertising{
		bool EnabledBanner { get; set;}
		bool DisabledAutomaticFetchBanner { get; set; }	
		bool DisabledOverlapBanner { get; set; }
		
		bool isConfigurateBanner ();
		bool ConfigurateBanner (BannerPosition position, AdvertisingEvent e);
		bool ShowBanner ();
		void HideBanner ();
		bool isShowBanner ();
		void FetchBanner ();
		bool isAvailableBanner ();
		int getHeightBanner (); 
	}

	public interface IAdvertisingInterstitial : IAdvertising{
		bool EnabledInterstitial { get; set;}
		bool DisabledAutomaticFetchInterstitial { get; set; }

		bool ShowInterstitial(AdvertisingEvent e);
		/// <summary>
		/// The event argument defaults to null, so callers may fetch without passing one.
		/// </summary>
		void FetchInterstitial(AdvertisingEvent e = null);
		bool isAvailableInterstitial ();
	}

	public interface IAdvertisingVideo : IAdvertising{
		bool EnabledVideo { get; set;}
		bool DisabledAutomaticFetchVideo { get; set; }
		
		bool ShowVideo(AdvertisingEvent e);
		/// <summary>
		/// Takes the same optional event argument as FetchInterstitial.
		/// </summary>
		void FetchVideo(AdvertisingEvent e = null);
		bool isAvailableVideo ();
	}
}
