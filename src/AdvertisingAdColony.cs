/*
 * Adapts the AdColony SDK to the IAdvertising and IAdvertisingVideo contracts that Advertising
 * drives, offering video only. Initializate configures the SDK with the inspector's version, app
 * and zone strings and subscribes to its static events; from then on availability for the
 * configured zone is tracked in m_available. ShowVideo and FetchVideo record the caller's listener
 * and act on current availability, while the SDK callbacks turn starts, finishes and availability
 * changes into EventResult calls on that listener.
 */
using UnityEngine;


namespace ZenbeVik
{
    /// <summary>
    /// Advertising must sit on the same GameObject, which is where its GetComponents scan finds
    /// this component.
    /// </summary>
    [RequireComponent(typeof(Advertising))]
    public class AdvertisingAdColony : SingletonDontDestroy<AdvertisingAdColony>, IAdvertising, IAdvertisingVideo
    {
        //--------------------------------------------------------------------------
        // Configuration Advertising
        //--------------------------------------------------------------------------
        public bool actived;

        //--------------------------------------------------------------------------
        // Member privates
        //--------------------------------------------------------------------------
        private bool m_available;
        /// <summary>
        /// Set by Initializate; Advertising skips initialising networks that report true, which
        /// keeps the SDK handlers from being added twice through that path.
        /// </summary>
        private bool m_initializer;

        private AdvertisingEvent m_eventAdvertising;
        /// <summary>
        /// Listener from the latest ShowVideo or FetchVideo call with a non-null argument; every
        /// SDK callback reports to it, and a null argument keeps the previous one.
        /// </summary>
        private AdvertisingEvent m_event;

        //--------------------------------------------------------------------------
        // Member privates
        //--------------------------------------------------------------------------
        private int id = Advertising.ADCOLONY;
        public string AdColonyVersion = "version:1.0,store:google";
        public string AdColonyAppId = "appxxxxxxxxxxxxxxxxx";
        public string AdColonyZoneId = "vzxxxxxxxxxxxxxxxxxx";

        //--------------------------------------------------------------------------
        // Singleton methods advertising
        //--------------------------------------------------------------------------
        public int Id
        {
            get {
                return id;
            }
        }
        public bool Actived
        {
            get {
                return actived;
            }
            set {
                actived = value;
            }
        }

        //--------------------------------------------------------------------------
        // Video interface
        //--------------------------------------------------------------------------
        public bool DisabledAutomaticFetchVideo
        {
            // Always true, and the setter ignores its value, so Advertising.ShowVideo never uses
            // FetchVideo as a fallback for this network.
            get { 
                return true; 
            }
            set { 

            }
        }
        /// <summary>
        /// Shares the actived field with Actived, so turning video off deactivates the whole
        /// network.
        /// </summary>
        public bool EnabledVideo
        {
            get {
                return actived;
            }
            set {
                actived = value;
            }
        }

        //--------------------------------------------------------------------------
        // Initializate
        //--------------------------------------------------------------------------
        public void Initializate(AdvertisingEvent e)
        {
            m_eventAdvertising = e;
            Debug.Log("AdvertisingAdColony::Initializate()");

            AdColony.Configure(AdColonyVersion, AdColonyAppId, AdColonyZoneId);
            // The SDK events are static, so every call of Initializate adds another set of
            // handlers.
            AdColony.OnAdAvailabilityChange += OnAdAvailabilityChange;
            AdColony.OnVideoStarted += OnVideoStarted;
            AdColony.OnVideoFinished += OnVideoFinished;
            AdColony.OnVideoFinishedWithInfo += OnVideoFinishedWithInfo;

            m_initializer = true;
        }
        public bool isInitializer()
        {
            return m_initializer;
        }
        //--------------------------------------------------------------------------
        // Show  
        //--------------------------------------------------------------------------
        public bool ShowVideo(AdvertisingEvent e = null)
        {
            // change event
            if (e != null)
                m_event = e;

            if (isAvailableVideo())
            {
                // Returns true once the SDK is asked to play; Opened and Finished arrive later
                // through OnVideoStarted and OnVideoFinished.
                AdColony.ShowVideoAd(AdColonyZoneId);
                return true;
            }
            else
            {
                // When nothing is ready the listener gets Failed synchronously and false is
                // returned.
                if (m_event != null && m_event.CallbackResult != null)
                {
                    m_event.CallbackResult(new EventResult(EventTypes.Failed, this));
                }
            }

            return false;
        }
        public void FetchVideo(AdvertisingEvent e = null)
        {
            // change event
            if (e != null)
                m_event = e;

            // Requests nothing from the SDK; it only reports FetchSuccess when a video is already
            // available, and later results come from OnAdAvailabilityChange. Nothing is reported
            // before Initializate or without a listener.
            if (m_initializer && m_event != null && m_event.CallbackResult != null)
            {
                if (isAvailableVideo())
                {
                    m_event.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
                }
            }
        }
        public bool isAvailableVideo()
        {
            // All three must hold: initialised, the last availability event was for this zone, and
            // the SDK currently has a video for it.
            return (m_initializer && m_available && AdColony.IsVideoAvailable(AdColonyZoneId));
        }

        //---------------------------------------------------------------------------
        // AdColony events
        //---------------------------------------------------------------------------
        public void OnVideoFinishedWithInfo(AdColonyAd ad_shown)
        {   
        }
        public void OnVideoFinished(bool ad_shown)
        {
            if (m_event != null && m_event.CallbackResult != null)
            {
                // Reports Finished when the SDK says the ad was shown, otherwise Failed, and then
                // Closed in both cases.
                m_event.CallbackResult(new EventResult(ad_shown ? EventTypes.Finished : EventTypes.Failed, this));
                m_event.CallbackResult(new EventResult(EventTypes.Closed, this));
            }
        }
        public void OnVideoStarted()
        {
            if (m_event != null && m_event.CallbackResult != null)
            {
                m_event.CallbackResult(new EventResult(EventTypes.Opened, this));
            }
        }
        public void OnAdAvailabilityChange(bool availability, string zoneId)
        {
            // An event for any other zone sets m_available false and reports FetchFailed, even if
            // this zone still has a video.
            m_available =  (availability && zoneId == AdColonyZoneId);
            if (m_event != null && m_event.CallbackResult != null)
            {
                m_event.CallbackResult(new EventResult(m_available ? EventTypes.FetchSuccess : EventTypes.FetchFailed, this));
            }
        }
    }
}
