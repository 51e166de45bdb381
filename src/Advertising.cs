/*
 * Coordinates ad network components on the same GameObject, choosing which one shows an
 * interstitial, video or banner and relaying results to the caller. A coroutine started in Start
 * polls connectivity; whenever the device comes online or changes connection type it rebuilds the
 * per-format registries, prefetches content and requests a priority configuration that overwrites
 * the inspector defaults. Interstitials go through RoutineShow, which waits for a fetch signal,
 * then walks a list of network ids from a rotating start saved in PlayerPrefs, moving on each time
 * a network fails. The flags m_feth, m_next and m_cancel hand control between network callbacks,
 * CancelInterstitial and that coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using UnityEngine;
using UnityEngine.Advertisements;

namespace ZenbeVik
{
    /// <summary>
    /// The two listener fields below reach this object through the static Instance rather than
    /// this, because a C# instance field initializer cannot refer to the instance being built.
    /// </summary>
    public class Advertising : SingletonDontDestroy<Advertising> 
    {
        //--------------------------------------------------------------------------
        // Ids advertisings
        //--------------------------------------------------------------------------
        public static readonly int FACEBOOK  = 1;
        /// <summary>
        /// Network ids, used as keys in the registries and as entries in the priority arrays;
        /// components must have distinct ids because Initializate adds them with Dictionary.Add.
        /// </summary>
        public static readonly int HEYZAP    = 2;
        public static readonly int ADMOBILE  = 3;
        public static readonly int APPLOVIN  = 4;
        public static readonly int UNITYADS  = 5;
        public static readonly int STARTAPP  = 6;
        public static readonly int ADCOLONY  = 7;
        public static readonly int VUNGLE    = 8;
        public static readonly int CHARTBOOST = 9;

        public static readonly int OFFERWALL;

        //--------------------------------------------------------------------------
        // Configuration Advertising Webservice
        //--------------------------------------------------------------------------
        [Header("Configuration Advertising:")]

        public bool useWebService = true;
        /// <summary>
        /// Seconds between connectivity polls in UpdateConnectedNetwork; each poll also waits for
        /// the end of a frame on top of this.
        /// </summary>
        public float updateStateNetwork = 2f;

        //--------------------------------------------------------------------------
        // Configuration default (Gerenciamento de exibicao de anuncios de todos os adspo)
        //--------------------------------------------------------------------------
        [Header("Configuration default:")]

        public bool enableOfferwall = true;
        /// <summary>
        /// When true, RoutineShow starts at the saved CurrentPriority offset and advances it after
        /// each shown ad; when false it always starts at the first id. The web service key CA can
        /// overwrite it.
        /// </summary>
        public bool enableRotation = true;

        /// <summary>
        /// Number of ShowInterstitialPriority calls per shown interstitial: 3 means the third,
        /// sixth, ninth call shows, and 1 or less makes every call show. The web service key OC can
        /// overwrite it.
        /// </summary>
        public int frequencyInterstitial = 3;
        /// <summary>
        /// Order of network ids tried by ShowInterstitialPriority; replaced by the comma-separated
        /// web service value PRIORIDAD.
        /// </summary>
        public int[] priority = new int[] {FACEBOOK, HEYZAP, ADMOBILE, APPLOVIN, UNITYADS, STARTAPP, ADCOLONY, VUNGLE};
        /// <summary>
        /// Order of network ids tried by ShowInterstitialIn, ShowInterstitialOut and
        /// ShowInterstitialOutAndQuit; replaced by the web service value ES.
        /// </summary>
        public int[] priorityInOut = new int[] {FACEBOOK, HEYZAP, APPLOVIN, UNITYADS, STARTAPP, ADCOLONY, VUNGLE};

        /// <summary>
        /// Listener handed to every network in Initializate and used by RoutineShow for most shows.
        /// FetchSuccess releases WaitFetch, Failed releases WaitNext so the next network is tried,
        /// and the four display events are forwarded with the same type and source network to the
        /// caller's m_eventShow. Any other event type, such as FetchFailed, is dropped.
        /// </summary>
        private AdvertisingEvent EventInterstitialPriority = new AdvertisingEvent {
            CallbackResult = (EventResult e) => { 
                switch (e.EventType)
                {
                    case EventTypes.FetchSuccess:
                        Instance.Feth();
                        break;
                    case EventTypes.Failed:
                        Instance.Next();
                        break;
                        
                    case EventTypes.Opened:
                        if (Instance.m_eventShow != null && Instance.m_eventShow.CallbackResult != null) {
                            Instance.m_eventShow.CallbackResult(new EventResult(EventTypes.Opened, e.Advertising));
                        }
                        break;
                    case EventTypes.Skipped:
                        if (Instance.m_eventShow != null && Instance.m_eventShow.CallbackResult != null) {
                            Instance.m_eventShow.CallbackResult(new EventResult(EventTypes.Skipped, e.Advertising));
                        }
                        break;
                    case EventTypes.Finished:
                        if (Instance.m_eventShow != null && Instance.m_eventShow.CallbackResult != null) {
                            Instance.m_eventShow.CallbackResult(new EventResult(EventTypes.Finished, e.Advertising));
                        }
                        break;
                    case EventTypes.Closed:
                        if (Instance.m_eventShow != null && Instance.m_eventShow.CallbackResult != null) {
                            Instance.m_eventShow.CallbackResult(new EventResult(EventTypes.Closed, e.Advertising));
                        }
                        break;
                }
            }
        };

        /// <summary>
        /// Listener for ShowInterstitialOutAndQuit. Unlike EventInterstitialPriority it never calls
        /// Feth or Next: fetch results go to the caller, Failed is reported to it as FetchFailed,
        /// and the app quits after Finished or Closed.
        /// </summary>
        private AdvertisingEvent EventInterstitialOutAndQuit = new AdvertisingEvent {
            CallbackResult = (EventResult e) => { 
				switch (e.EventType)
                {
                    case EventTypes.FetchSuccess:
                        if (Instance.m_eventShow != null && Instance.m_eventShow.CallbackResult != null) {
                            Instance.m_eventShow.CallbackResult(new EventResult(EventTypes.FetchSuccess, e.Advertising));
                        }
                        break;
                    case EventTypes.Failed:
                        if (Instance.m_eventShow != null && Instance.m_eventShow.CallbackResult != null) {
                            Instance.m_eventShow.CallbackResult(new EventResult(EventTypes.FetchFailed, e.Advertising));
                        }
                        break;

                    case EventTypes.Opened:
                        if (Instance.m_eventShow != null && Instance.m_eventShow.CallbackResult != null) {
                            Instance.m_eventShow.CallbackResult(new EventResult(EventTypes.Opened, e.Advertising));
                        }
                        break;
                   	case EventTypes.Skipped:
                        if (Instance.m_eventShow != null && Instance.m_eventShow.CallbackResult != null) {
                            Instance.m_eventShow.CallbackResult(new EventResult(EventTypes.Skipped, e.Advertising));
                        }
                        break;
                    case EventTypes.Finished:
                        if (Instance.m_eventShow != null && Instance.m_eventShow.CallbackResult != null) {
                            Instance.m_eventShow.CallbackResult(new EventResult(EventTypes.Finished, e.Advertising));
                        }
						// The caller's callback runs before the quit, so it still sees Finished.
						Application.Quit();
                        break;
                    case EventTypes.Closed:
                        if (Instance.m_eventShow != null && Instance.m_eventShow.CallbackResult != null) {
                            Instance.m_eventShow.CallbackResult(new EventResult(EventTypes.Closed, e.Advertising));
                        }
						Application.Quit();
                        break;
                }
            }
        };

        /// <summary>
        /// Start offset into whichever list RoutineShow walks, saved in PlayerPrefs so rotation
        /// continues across launches. One value is shared by priority and priorityInOut, whose
        /// lengths can differ; RoutineShow reduces it modulo the list length, so a stored 7 with a
        /// 7-element list starts at index 0.
        /// </summary>
        public static int CurrentPriority
        {
            get {
                if (!PlayerPrefs.HasKey(ADVERTISING_CURRENT_PRIORITY))
                {
                    // The first read writes 0 and saves it, so the key exists from then on.
                    PlayerPrefs.SetInt(ADVERTISING_CURRENT_PRIORITY, 0);
                    PlayerPrefs.Save();
                }
                return PlayerPrefs.GetInt(ADVERTISING_CURRENT_PRIORITY);
            }
            set {
                PlayerPrefs.SetInt(ADVERTISING_CURRENT_PRIORITY, value);
                PlayerPrefs.Save();
            }
        }
        private static readonly string ADVERTISING_CURRENT_PRIORITY = "Advertising_current_priority";
        //--------------------------------------------------------------------------
        // Events
        //--------------------------------------------------------------------------
        public static Action OnNetworkConnected;
        /// <summary>
        /// Raised by UpdateConnectedNetwork, OnNetworkConnected after a connect or type change has
        /// rebuilt the registries and OnNetworkDisconnected on a disconnect; nothing is raised
        /// while no handler is attached.
        /// </summary>
        public static Action OnNetworkDisconnected;

        //--------------------------------------------------------------------------
        // Members privates
        //--------------------------------------------------------------------------
        private int m_frequencyInterstitial;
        /// <summary>
        /// Connection type and state seen at the previous poll; UpdateConnectedNetwork compares
        /// each new poll against them to detect transitions.
        /// </summary>
        private int m_connectionType;
        private bool m_connection;

        /// <summary>
        /// Set by Initializate; UpdateConnectedNetwork prefetches and requests the web service only
        /// once it is true.
        /// </summary>
        private bool m_initializate;

        /// <summary>
        /// True while RequestPrioritySucces parses a response, and reset at its end and on
        /// disconnect; while set, a reconnect skips prefetching and the web request.
        /// </summary>
        private bool m_request;
        /// <summary>
        /// Created on the first Initializate that runs with useWebService on, then reused on later
        /// reconnects.
        /// </summary>
        private  RequestPriority m_requestPriority = null;

        /// <summary>
        /// Registries keyed by network Id and rebuilt by each Initializate. All are null until the
        /// first Initializate, which the isSupport checks treat as unsupported.
        /// </summary>
        private Dictionary<int, IAdvertising> m_advertisings = null;
        private Dictionary<int, IAdvertisingVideo> m_advertisingsVideo = null;
        private Dictionary<int, IAdvertisingInterstitial> m_advertisingsInterstitial = null;
        private Dictionary<int, IAdvertisingBanner> m_advertisingsBanner = null;

        /// <summary>
        /// Caller's listener from the most recent show request; a new request replaces it, so
        /// events from a show still running go to the newer listener.
        /// </summary>
        private AdvertisingEvent m_eventShow;
        /// <summary>
        /// Set by CancelInterstitial so a RoutineShow waiting for a fetch stops without trying any
        /// network.
        /// </summary>
        private bool m_cancel;
        /// <summary>
        /// Set by Feth; the only assignment in this class is true, so once set, later WaitFetch
        /// calls return immediately.
        /// </summary>
        private bool m_feth;
        /// <summary>
        /// Set by Next when a network reports Failed; WaitNext clears it after consuming it.
        /// </summary>
        private bool m_next;
        /// <summary>
        /// True only while a WaitFetch loop runs; CancelInterstitial does nothing outside that
        /// window.
        /// </summary>
        private bool m_isWaitFech;

        //--------------------------------------------------------------------------
        // Inherited awake
        //--------------------------------------------------------------------------
        public override void Awake()
        {
            base.Awake();  
        }

        //--------------------------------------------------------------------------
        // Start advertising
        //--------------------------------------------------------------------------
        private void Start()
        {
            // Nothing is registered until this loop sees the device online, so all show, fetch and
            // support calls fail or return false before then.
            StartCoroutine(UpdateConnectedNetwork());
        }

        //--------------------------------------------------------------------------
        // Initializate
        //--------------------------------------------------------------------------
        protected void Initializate()
        {
            Debug.Log("Advertising::Initializate()");

            // Get all components of advertising
            m_advertisings = new Dictionary<int, IAdvertising>();
            // GetComponents(typeof(Component)) with OfType returns every component on this
            // GameObject that implements the interface, so one network component can appear in
            // several registries.
            foreach (IAdvertising adv in GetComponents(typeof(Component)).OfType<IAdvertising>())
            {
                // Networks that are already initialised are skipped, so a reconnect does not
                // initialise them again. They are still re-added to m_advertisings below, because
                // this dictionary is rebuilt on every call.
                if (adv.Actived && !adv.isInitializer())
                {
                    adv.Initializate(EventInterstitialPriority);
                }
                // A network is registered once its own Initializate has succeeded, in this call
                // or an earlier one. Dictionary.Add throws if two components share an Id.
                if (adv.Actived && adv.isInitializer())
                {
                    m_advertisings.Add(adv.Id, adv);
                }
            }

            // Get all components of AdvertisingInterstitial
            m_advertisingsInterstitial = new Dictionary<int, IAdvertisingInterstitial>();
            foreach (IAdvertisingInterstitial adv in GetComponents(typeof(Component)).OfType<IAdvertisingInterstitial>())
            {
                if (adv.Actived && adv.EnabledInterstitial && adv.isInitializer())
                {
                    m_advertisingsInterstitial.Add(adv.Id, adv);
                }
            }

            // Get all components of AdvertisingVideo
            m_advertisingsVideo = new Dictionary<int, IAdvertisingVideo>();
            foreach (IAdvertisingVideo adv in GetComponents(typeof(Component)).OfType<IAdvertisingVideo>())
            {
                if (adv.Actived && adv.EnabledVideo && adv.isInitializer())
                {
                    m_advertisingsVideo.Add(adv.Id, adv);
                }
            }

            // Get all components of AdvertisingBanner
            m_advertisingsBanner = new Dictionary<int, IAdvertisingBanner>();
            // Banners are registered without the isInitializer check used for interstitials and
            // videos; FetchBanner, ShowBanner and HideBanner gate them on isConfigurateBanner
            // instead.
            foreach (IAdvertisingBanner adv in GetComponents(typeof(Component)).OfType<IAdvertisingBanner>())
            {
                if (adv.Actived && adv.EnabledBanner)
                {
                    m_advertisingsBanner.Add(adv.Id, adv);
                }
            }

            // Request web service
            if (useWebService && m_requestPriority == null)
            {
                // Request with event status
                m_requestPriority = new RequestPriority(new RequestListener(RequestPrioritySucces, RequestPriorityFailed));
            }

            // Is initializated
            m_initializate = true;
        }

        //--------------------------------------------------------------------------
        // Automatic all fetch, fech disponible content form advertising
        //--------------------------------------------------------------------------
        protected void AutomaticAllFetch()
        {
            // Calls each registered network directly and so bypasses the connectivity check in
            // FetchInterstitial; UpdateConnectedNetwork calls this only right after a connect,
            // when the device is online.
            foreach (var interstitial in m_advertisingsInterstitial)
            {
               if (!interstitial.Value.isAvailableInterstitial())
               {
                    interstitial.Value.FetchInterstitial();
               }
            }
            // Videos that are not ready are prefetched the same way.
            foreach (var video in m_advertisingsVideo)
            {
                if (!video.Value.isAvailableVideo())
               {
                    video.Value.FetchVideo();
               }
            }
        }

        //--------------------------------------------------------------------------
        // Request web service events
        //--------------------------------------------------------------------------
        protected void RequestPrioritySucces(string json)
        {
            Debug.Log("Advertising::RequestPrioritySucces() > " + json);
            try
            {
                // Marks a parse in progress so UpdateConnectedNetwork does not start another
                // prefetch and request meanwhile.
                m_request = true;

                // list priority
                Dictionary<string, object> _responce = Json.Deserialize(json) as Dictionary<string, object>;
                // Expected shape: an object whose PRIORIDAD list holds settings objects; only the
                // first element is read, and an empty list changes nothing.
                if (_responce.ContainsKey("PRIORIDAD"))
                {
                    List<object> _listPriority = _responce["PRIORIDAD"] as List<object>;
                    if (_listPriority.Count > 0)
                    {
                        // The integer casts expect boxed Int64 values; a value of any other type
                        // throws InvalidCastException, which the catch below swallows.
                        var _dictionary = _listPriority[0] as Dictionary<string, object>;

                        // Frequencia e oferwall
                        if (_dictionary.ContainsKey("OC"))
                            frequencyInterstitial = (int)(Int64)_dictionary["OC"];
                        // OW and CA are flags where any nonzero number means true.
                        if (_dictionary.ContainsKey("OW"))
                            enableOfferwall = (Int64)_dictionary["OW"] != 0;
                        if (_dictionary.ContainsKey("CA"))
                            enableRotation = (Int64)_dictionary["CA"] != 0;
                        // Comma-separated ids, so "5,1,3" becomes {5, 1, 3}; a non-numeric entry
                        // makes int.Parse throw and the rest of this block is skipped.
                        if (_dictionary.ContainsKey("PRIORIDAD"))
                            priority = Array.ConvertAll<string, int>(((string)_dictionary["PRIORIDAD"]).Split(','), s => int.Parse(s));
                        if (_dictionary.ContainsKey("ES"))
                            priorityInOut = Array.ConvertAll<string, int>(((string)_dictionary["ES"]).Split(','), s => int.Parse(s));

                        // Chartboost
                        if (_dictionary.ContainsKey("BV"))
                            AdvertisingChartboost.Instance.build = (int)(Int64)_dictionary["BV"];
                        // Parsed with the invariant culture so "0.5,1.25" gives {0.5, 1.25}
                        // regardless of the device locale.
                        if (_dictionary.ContainsKey("VAL"))
                            AdvertisingChartboost.Instance.values = Array.ConvertAll<string, float>(((string)_dictionary["VAL"]).Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
                        // BV, VAL and CACT are stored on AdvertisingChartboost.Instance before its
                        // Initializate below is called with the shared priority listener; that
                        // call happens only when the response had a non-empty PRIORIDAD list.
                        if (_dictionary.ContainsKey("CACT"))
                            AdvertisingChartboost.Instance.cact = (Int64)_dictionary["CACT"] != 0;

                        // Is initializate
                        AdvertisingChartboost.Instance.Initializate(EventInterstitialPriority);
                    }                      
                }

                m_request = false;
            } 
            catch (Exception)
            {
                // On any failure, including a null or non-object response, the flag is still
                // reset; settings assigned before the failing key keep their new values and later
                // ones keep their old values.
                m_request = false;
            }
        }

        /// <summary>
        /// Only logs the status code; the inspector defaults, or values from an earlier successful
        /// response, stay in effect.
        /// </summary>
        protected void RequestPriorityFailed(int code)
        {
            Debug.Log("Advertising Request http web service error : " + code);
        }

        //--------------------------------------------------------------------------
        // Show interstitia interno, ou seja do proprio jogo
        //--------------------------------------------------------------------------
        public void ShowInterstitialIn(AdvertisingEvent events = null)
        {
            m_eventShow = events;
            // Goes straight to RoutineShow with no connectivity check here; ShowInterstitial
            // checks connectivity for each network it tries.
            StartCoroutine(RoutineShow(EventInterstitialPriority, priorityInOut));
        }

        //--------------------------------------------------------------------------
        // Show interstitia externo, ou seja sair do jogo e abrir
        //--------------------------------------------------------------------------
        public void ShowInterstitialOut(AdvertisingEvent events = null)
        {
            m_eventShow = events;
            // Runs the same path, list and listener as ShowInterstitialIn.
            StartCoroutine(RoutineShow(EventInterstitialPriority, priorityInOut));
        }

        //--------------------------------------------------------------------------
        // Show interstitia ao sair, fechar o aplicativo
        //--------------------------------------------------------------------------
        public void ShowInterstitialOutAndQuit(AdvertisingEvent events = null)
        {
            m_eventShow = events;
            // When offline the app quits at once and the caller's listener receives no event.
            if (isConnectedNetwork())
            {
                StartCoroutine(RoutineShow(EventInterstitialOutAndQuit, priorityInOut));
            }
            else
            {
                Application.Quit();
            }
        }

        //--------------------------------------------------------------------------
        // Show interstitia por sessao da rotina, com a frequencia de exibicao de propagandas
        //--------------------------------------------------------------------------
        public void ShowInterstitialPriority(AdvertisingEvent events = null)
        {
            m_eventShow = events;
            // The counter lives only in memory and restarts at 0 each launch. With
            // frequencyInterstitial 3, calls one and two only log, call three starts RoutineShow
            // and resets the count.
            m_frequencyInterstitial++;
            if (m_frequencyInterstitial >= frequencyInterstitial)
            {
                StartCoroutine(RoutineShow(EventInterstitialPriority, priority));
                m_frequencyInterstitial = 0;
            }
            else
            {
                Debug.Log("Advertising::Show() > '" + m_frequencyInterstitial + "'");
            }
        }

        //---------------------------------------------------------------------------
        // Cancel interstitial
        //---------------------------------------------------------------------------
        public void CancelInterstitial()
        {
            if (!m_isWaitFech)
                return;

            // Raising m_feth ends WaitFetch; RoutineShow then sees m_cancel, clears it and exits
            // without calling the listener.
            m_cancel = true;
            Feth();
        }

        //--------------------------------------------------------------------------
        // Routine show interstitial
        //--------------------------------------------------------------------------
        private IEnumerator RoutineShow(AdvertisingEvent listener, int[] list)
        {
            // Blocks until a network reports FetchSuccess through EventInterstitialPriority or
            // CancelInterstitial runs.
            yield return StartCoroutine(WaitFetch());

            if (m_cancel)
            {
                m_cancel = false;
                yield break;
            }

            // The offset is read once, so advancing it below does not shift the order of this
            // loop.
            int current = CurrentPriority;
            for (int i = 0; i < list.Length; i++)
            {
                // Example: 8 ids, current 3, rotation on, so i = 0 to 7 visits indices 3, 4, 5, 6,
                // 7, 0, 1, 2; with rotation off the order is always 0 to 7.
                int index = (enableRotation ? (i + current) % list.Length : i);
                // Ids with no registered interstitial network are skipped without waiting.
                if (isSupportInterstitial(list[index]))
                {
                    if (isAvailableInterstitial(list[index]))
                    {
                        // The saved offset moves one step per shown ad, e.g. 3 becomes 4, and 7
                        // becomes 0 in an 8-id list.
                        if (enableRotation)
                            CurrentPriority = (CurrentPriority + 1) % list.Length;
                        ShowInterstitial(listener, list[index]);
                    }
                    else
                    {
                        // A supported network with nothing ready is asked to fetch and skipped for
                        // this show, without waiting for the result.
                        FetchInterstitial(null, list[index]);
                        continue;
                    }
                }
                else
                {
                    continue;
                }

                // Resumes only after Next is called, which EventInterstitialPriority does on
                // Failed; EventInterstitialOutAndQuit never calls Next.
                yield return StartCoroutine(WaitNext());
            }

            // Reached once every id has been skipped or has failed; the caller then receives
            // Failed with no network attached.
            if (m_eventShow != null && m_eventShow.CallbackResult != null)
            {
                m_eventShow.CallbackResult(new EventResult(EventTypes.Failed, null));
            }
        }

        /// <summary>
        /// Polls once per frame until m_next is set, then consumes it so the next wait starts
        /// clear.
        /// </summary>
        private IEnumerator WaitNext()
        {
            while (!m_next)
            {
                yield return false;
            }
            m_next = false;
        }

        /// <summary>
        /// Polls once per frame; unlike WaitNext it leaves its flag set when it returns.
        /// </summary>
        private IEnumerator WaitFetch()
        {
            m_isWaitFech = true;
            while (!m_feth)
            {
                yield return false;
            }
            m_isWaitFech = false;
        }

        /// <summary>
        /// Called from EventInterstitialPriority when a network reports Failed.
        /// </summary>
        private void Next()
        {
            m_next = true;
        }

        /// <summary>
        /// Called from EventInterstitialPriority on FetchSuccess and from CancelInterstitial.
        /// </summary>
        private void Feth()
        {
            m_feth = true;
        }

        //--------------------------------------------------------------------------
        // Show interstitial
        //--------------------------------------------------------------------------
        public void ShowInterstitial(AdvertisingEvent events = null, int advertisingId = 0)
        {
            Debug.Log("Advertising::ShowInterstitial() > '" + advertisingId + "'");
            // Availability is not checked here; RoutineShow checks isAvailableInterstitial before
            // calling.
            if (isConnectedNetwork())
            {
                if (isSupportInterstitial(advertisingId))
                {
                    IAdvertisingInterstitial current = m_advertisingsInterstitial[advertisingId];

                    // Registered networks were initialised when the registry was built, so this
                    // else branch only fetches if one now reports otherwise, and not at all when
                    // it disables automatic fetching.
                    if (current.isInitializer())
                    {
                        current.ShowInterstitial(events);
                    }
                    else
                    {
                        Debug.Log("Advertising::ShowInterstitial() > Not available advertising '" + advertisingId + "'");
                        if (!current.DisabledAutomaticFetchInterstitial)
                        {
                            current.FetchInterstitial(events);
                        }
                        
                    }
                }
                else
                {
                    Debug.Log("Advertising::ShowInterstitial() > Not support interstitial '" + advertisingId + "'");
                }
            }
            else
            {
                Debug.Log("Advertising::ShowInterstitial() > Disconnect Network.");
            }
        }

        /// <summary>
        /// Unlike FetchVideo, this fetches even when the network already has an interstitial
        /// available.
        /// </summary>
        public void FetchInterstitial(AdvertisingEvent events = null, int advertisingId = 0)
        {
            Debug.Log("Advertising::FetchInterstitial() > '" + advertisingId + "'");
            if (isConnectedNetwork())
            {
                if (isSupportInterstitial(advertisingId))
                {
                    IAdvertisingInterstitial current = m_advertisingsInterstitial[advertisingId];
                    if (current.isInitializer())
                    {
                        current.FetchInterstitial(events);
                    }
                }
                else
                {
                    Debug.Log("Advertising::FetchInterstitial() > Not support interstitial '" + advertisingId + "'");
                }
            }
            else
            {
                Debug.Log("Advertising::FetchInterstitial() > Disconnect Network.");
            }
        }

        //--------------------------------------------------------------------------
        // Show video
        //--------------------------------------------------------------------------
        public void ShowVideo(AdvertisingEvent events = null, int advertisingId = 0)
        {
            Debug.Log("Advertising::ShowVideo() > '" + advertisingId + "'");
            if (isConnectedNetwork())
            {
                if (isSupportVideo(advertisingId))
                {
                    IAdvertisingVideo current = m_advertisingsVideo[advertisingId];

                    // Mirrors ShowInterstitial for videos, with the same connectivity, support and
                    // initialisation checks.
                    if (current.isInitializer())
                    {
                        current.ShowVideo(events);
                    }
                    else
                    {
                        Debug.Log("Advertising::ShowVideo() > Not available advertising '" + advertisingId + "'");
                        // AdvertisingAdColony always reports DisabledAutomaticFetchVideo as true,
                        // so it is never fetched from here.
                        if (!current.DisabledAutomaticFetchVideo)
                        {
                            current.FetchVideo(events);
                        }
                        
                    }
                }
                else
                {
                    Debug.Log("Advertising::ShowVideo() > Not support video '" + advertisingId + "'");
                }
            }
            else
            {
                Debug.Log("Advertising::ShowVideo() > Disconnect Network.");
            }
        }
        public void FetchVideo(AdvertisingEvent events = null, int advertisingId = 0)
        {
            Debug.Log("Advertising::FetchVideo() > '" + advertisingId + "'");
            if (isConnectedNetwork())
            {
                if (isSupportVideo(advertisingId))
                {
                    IAdvertisingVideo current = m_advertisingsVideo[advertisingId];
                    // Skips networks that are uninitialised or already have a video ready.
                    if (current.isInitializer() && !current.isAvailableVideo())
                    {
                        current.FetchVideo(events);
                    }
                }
                else
                {
                    Debug.Log("Advertising::FetchVideo() > Not support video '" + advertisingId + "'");
                }
            }
            else
            {
                Debug.Log("Advertising::FetchVideo() > Disconnect Network.");
            }
        }

        //--------------------------------------------------------------------------
        // Show banner
        //--------------------------------------------------------------------------
        public bool isConfigurateBanner(int advertisingId)
        {
            if (isSupportBanner(advertisingId))
            {
                return m_advertisingsBanner[advertisingId].isConfigurateBanner();
            }
            return false;
        }
        /// <summary>
        /// Must be called before FetchBanner, ShowBanner or HideBanner act, since each checks
        /// isConfigurateBanner; returns the network's result, or false for an unsupported id.
        /// </summary>
        public bool ConfigurateBanner(BannerPosition position, int advertisingId, AdvertisingEvent events = null)
        {
            if (isSupportBanner(advertisingId))
            {
                return m_advertisingsBanner[advertisingId].ConfigurateBanner(position, events);
            }
            else
            {
                Debug.Log("Advertising::ShowBanner() > Not support banner '" + advertisingId + "'");
            }
            return false;
        }
        public void FetchBanner(int advertisingId = 0)
        {
            Debug.Log("Advertising::FetchBanner() > '" + advertisingId + "'");
            if (isConnectedNetwork())
            {
                if (isSupportBanner(advertisingId))
                {
                    IAdvertisingBanner current = m_advertisingsBanner[advertisingId];
                    // Fetches only for a configured banner that has nothing loaded yet.
                    if (current.isConfigurateBanner() && !current.isAvailableBanner())
                    {
                        current.FetchBanner();
                    }
                }
                else
                {
                    Debug.Log("Advertising::FetchBanner() > Not support banner '" + advertisingId + "'");
                }
            }
            else
            {
                Debug.Log("Advertising::FetchBanner() > Disconnect Network.");
            }
        }
        public void ShowBanner(int advertisingId = 0)
        {
            Debug.Log("Advertising::ShowBanner() > '" + advertisingId + "'");
            if (isConnectedNetwork())
            {
                if (isSupportBanner(advertisingId))
                {
                    IAdvertisingBanner current = m_advertisingsBanner[advertisingId];

                    // Shows only when configured and loaded; otherwise fetches unless the network
                    // disables automatic fetching.
                    if (current.isConfigurateBanner() && current.isAvailableBanner())
                    {
                        current.ShowBanner();
                    }
                    else
                    {
                        Debug.Log("Advertising::ShowBanner() > Not available advertising '" + advertisingId + "'");
                        if (!current.DisabledAutomaticFetchBanner)
                        {
                            current.FetchBanner();
                        }
                    }
                }
                else
                {
                    Debug.Log("Advertising::ShowBanner() > Not support banner '" + advertisingId + "'");
                }
            }
            else
            {
                Debug.Log("Advertising::ShowBanner() > Disconnect Network.");
            }
        }
        /// <summary>
        /// Unlike FetchBanner and ShowBanner, hiding does not check connectivity.
        /// </summary>
        public void HideBanner(int advertisingId = 0)
        {
            if (isSupportBanner(advertisingId))
            {
                IAdvertisingBanner current = m_advertisingsBanner[advertisingId];
                if (current.isConfigurateBanner())
                {
                    current.HideBanner();
                }
                else
                {
                    Debug.Log("Advertising::ShowBanner() > Not support banner '" + advertisingId + "'");
                }
            }
            else
            {
                Debug.Log("Advertising::ShowBanner() > Not support banner '" + advertisingId + "'");
            }
        }

        //--------------------------------------------------------------------------
        // Fetch and Feedback
        //--------------------------------------------------------------------------
        public bool isSupportInterstitial(int advertisingId)
        {
            // False before the first Initializate, for negative ids and for ids with no registered
            // network, such as the default argument 0, which none of the constants FACEBOOK
            // through CHARTBOOST uses.
            return m_advertisingsInterstitial != null && advertisingId >= 0 && m_advertisingsInterstitial.ContainsKey(advertisingId);
        }
        public bool isSupportVideo(int advertisingId)
        {
            return m_advertisingsVideo != null && advertisingId >= 0 && m_advertisingsVideo.ContainsKey(advertisingId);
        }
        public bool isSupportBanner(int advertisingId)
        {
            return m_advertisingsBanner != null && advertisingId >= 0 && m_advertisingsBanner.ContainsKey(advertisingId);
        }

        /// <summary>
        /// Unsupported ids give false instead of a KeyNotFoundException from the registry lookup.
        /// </summary>
        public bool isAvailableInterstitial(int advertisingId)
        {
            if (isSupportInterstitial(advertisingId))
            {
                return m_advertisingsInterstitial[advertisingId].isAvailableInterstitial();
            }
            return false;
        }
        public bool isAvailableVideo(int advertisingId)
        {
            if (isSupportVideo(advertisingId))
            {
                return m_advertisingsVideo[advertisingId].isAvailableVideo();
            }
            return false;
        }
        public bool isAvailableBanner(int advertisingId)
        {
            if (isSupportBanner(advertisingId))
            {
                return m_advertisingsBanner[advertisingId].isAvailableBanner();
            }
            return false;
        }
        public bool isShowBanner(int advertisingId)
        {
            if (isSupportBanner(advertisingId))
            {
                return m_advertisingsBanner[advertisingId].isShowBanner();
            }
            return false;
        }
        
        //--------------------------------------------------------------------------
        // Otherer advertising
        //--------------------------------------------------------------------------
        public IAdvertising getAdvertising(int advertisingId)
        {
            // m_advertisings is null until the first Initializate, so calling this earlier throws
            // NullReferenceException.
            if (m_advertisings.ContainsKey(advertisingId))
            {
                return m_advertisings[advertisingId];
            }
            return null;
        }

        //--------------------------------------------------------------------------
        // Network events conected and disconnected
        //--------------------------------------------------------------------------
        public IEnumerator UpdateConnectedNetwork()
        {
            // Runs until the coroutine is stopped, for example by destroying this component or
            // deactivating its GameObject.
            while(true)
            {
                int _connectionType = 0;
                bool _connection = isConnectedNetworkAndType(out _connectionType);

                // && binds tighter than ||, so this fires on an offline-to-online transition or,
                // while online, on a type change. The first online poll counts as a transition
                // because m_connection starts false.
                if (!m_connection && _connection || (_connection && _connectionType != m_connectionType))
                {
                    Debug.Log("Advertising::UpdateConnectedNetwork() > Event Connected/Change Network");

                    // initializate Advertising
                    Initializate();

                    // is initializate
                    if (m_initializate && !m_request)
                    {
                        // Download all interstitial and video
                        AutomaticAllFetch();

                        // request
                        if (useWebService && m_requestPriority != null)
                            m_requestPriority.execute();
                    }

                    // Advertisingh connected Action
                    if (OnNetworkConnected != null)
                        OnNetworkConnected();
                }
                else if (m_connection && !_connection)
                {
                    Debug.Log("Advertising::UpdateConnectedNetwork() > Event Disconnect Network");
                    // Clears the parse flag so the next connect can prefetch and request again.
                    m_request = false;

                    if (OnNetworkDisconnected != null)
                        OnNetworkDisconnected();
                }

                // Stored after the checks so the next poll compares against this one.
                m_connection = _connection;
                m_connectionType = _connectionType;
                // Yields updateStateNetwork seconds and then to the end of a frame, so polls are
                // at least that far apart.
                yield return new WaitForSeconds(updateStateNetwork);
                yield return new WaitForEndOfFrame();
            }
        }

        private bool isConnectedNetworkAndType(out int type)
        {
            NetworkInfo info = Utility.Connectivity.getActiveNetworkInfo();
            // Type is 0 when there is no active network info.
            type = (info != null ? info.getType() : 0);
            return Utility.Connectivity.isNetworkConnected();
        }

        private bool isConnectedNetwork()
        {
            return Utility.Connectivity.isNetworkConnected();
        }
    }
}
