/*
 * Starts Android Google Analytics tracking through the shared AndroidGoogleAnalytics instance when
 * actived is set, and can send one opening screen view. Awake sets the tracker ID, the log level,
 * dry-run mode from testMode and advertising ID collection. Start, which Unity runs after Awake,
 * then sends nameViewInitial, so that view goes out only after tracking has begun.
 */
using UnityEngine;

namespace ZenbeVik {
	public class GoogleAnalytics : SingletonDontDestroy<GoogleAnalytics> {

		[Header("Configuration Google Analytics:")]
		public bool actived = false;
		public GPLogLevel LogLevel;
		public bool testMode;
		public string id = "XX-nnnnnnnn-nn";
		
		[Header("Configuration view initial:")]
		public bool sendViewInitial = true;
		public string nameViewInitial = "Home Screen";

		public bool Actived {
			set { 
				actived = value;
			}
			get { 
				return actived;
			}
		}
		
		public override void Awake () {
			base.Awake();
			// A duplicate has just been destroyed by base.Awake, so it must not configure tracking
			// a second time.
			if(Instance != this) {
				return;
			}
			if(actived) {
				// Start Google Analytics
				SA_Singleton<AndroidGoogleAnalytics>.instance.SetTrackerID(id);
				SA_Singleton<AndroidGoogleAnalytics>.instance.StartTracking();
				SA_Singleton<AndroidGoogleAnalytics>.instance.SetLogLevel(LogLevel);
				SA_Singleton<AndroidGoogleAnalytics>.instance.SetDryRun(testMode);
				SA_Singleton<AndroidGoogleAnalytics>.instance.EnableAdvertisingIdCollection(true);
			}
		}
		
		void Start () {
			if(actived && sendViewInitial) {
				// Sending Screen view
				SA_Singleton<AndroidGoogleAnalytics>.instance.SendView(nameViewInitial);
			}
		}
	}
}
