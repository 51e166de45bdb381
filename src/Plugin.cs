/*
 * Holds Android Java handles for the Unity player class, its current activity and the application
 * context, fetched once when the lazily created Singleton<Plugin> instance is first built. Other
 * wrappers pass ActivityContext to their Java calls, so the first of those calls triggers this
 * lookup.
 */
using System;

namespace ZenbeVik {
	public class Plugin : Singleton<Plugin> {
		public static readonly String PAKAGE = "com.zenbevik.";
		
		public Plugin() {
			UnityEngine.Debug.Log("Initialization Plugin");
			
			m_activityClass = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
			m_activityContext = m_activityClass.GetStatic <UnityEngine.AndroidJavaObject>("currentActivity");
			m_applicationContext = m_activityContext.Call <UnityEngine.AndroidJavaObject> ("getApplicationContext");
		}
		
		public UnityEngine.AndroidJavaClass ActivityClass {
			get{ 
				return m_activityClass;
			}
		}
		
		
		public UnityEngine.AndroidJavaObject ActivityContext {
			get{ 
				return m_activityContext;
			}
		}
		
		public UnityEngine.AndroidJavaObject ApplicationContext {
			get {
				return m_applicationContext;
			}
		}
		
		private UnityEngine.AndroidJavaClass m_activityClass;
		private UnityEngine.AndroidJavaObject m_activityContext;
		private UnityEngine.AndroidJavaObject m_applicationContext;
	}
}
