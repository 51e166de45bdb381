/*
 * Asks the Java Utility.Connectivity class about network state for the current activity and wraps
 * the results in NetworkInfo. The int constants are the network type codes passed to
 * getNetworkInfo, with NETWORK_PREFERENCE equal to WIFI. Every method swallows exceptions from the
 * Java side.
 */
using System;
using UnityEngine;

//http://developer.android.com/reference/android/net/ConnectivityManager.html

namespace ZenbeVik.Utility {
	public class Connectivity {
		public Connectivity() {
		}
		
		private static readonly String CLASS = Plugin.PAKAGE + "Utility.Connectivity";
		
		public static readonly int MOBILE = 0;
		public static readonly int WIFI = 1;
		
		public static readonly int MOBILE_MMS = 2;
		public static readonly int MOBILE_SUPL = 3;
		public static readonly int MOBILE_DUN = 4;
		public static readonly int MOBILE_HIPRI = 5;
		public static readonly int WIMAX = 6;
		
		public static readonly int BLUETOOTH = 7;
		
		public static readonly int DUMMY = 8;
		public static readonly int ETHERNET = 9;
		public static readonly int NETWORK_PREFERENCE = WIFI;
		
		/// <summary>
		/// On a Java failure or a null result this returns a NetworkInfo built around null rather
		/// than null itself, so callers always get an object.
		/// </summary>
		public static NetworkInfo getNetworkInfo(int type) {
			NetworkInfo result = new NetworkInfo(null);
			try {
				using (AndroidJavaClass clazz = new AndroidJavaClass(CLASS)) {
					AndroidJavaObject jo = clazz.CallStatic<AndroidJavaObject>("getNetworkInfo", type, Singleton<Plugin>.Instance.ActivityContext);
					if(jo != null){
						result = new NetworkInfo(jo);
					}
				}
			} catch(Exception){
				// None
			}
			return result;
		}
		
		/// <summary>
		/// Unlike getNetworkInfo, this returns null when no active network is reported or the call
		/// throws, so callers must check for null.
		/// </summary>
		public static NetworkInfo getActiveNetworkInfo() {
			NetworkInfo result = null;
			try {
				using (AndroidJavaClass clazz = new AndroidJavaClass(CLASS)) {
					AndroidJavaObject jo = clazz.CallStatic<AndroidJavaObject>("getActiveNetworkInfo", Singleton<Plugin>.Instance.ActivityContext);
					if(jo != null){
						result = new NetworkInfo(jo);
					}
				}
			} catch(Exception){
				// None
			}
			return result;
		}

		public static bool isNetworkConnected() {
			try {
				using (AndroidJavaClass clazz = new AndroidJavaClass(CLASS)) {
					return clazz.CallStatic<bool>("isNetworkConnected", Singleton<Plugin>.Instance.ActivityContext);
				}
			} catch(Exception){
				// None
			}
			// Reached only after an exception, so a failed call reads as not connected.
			return false;
		}
	}
}
