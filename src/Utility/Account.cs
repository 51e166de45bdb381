/*
 * Returns the Google account name that the Java Utility.Account class reports for the current
 * activity.
 */
using System;
using UnityEngine;

namespace ZenbeVik.Utility {
	public class Account {
		public Account() {
		}
		
		private static readonly String CLASS = Plugin.PAKAGE + "Utility.Account";

		public static String getGoogleAccount () {
			AndroidJavaClass clazz = new AndroidJavaClass(CLASS);
			return clazz.CallStatic<string>("getGoogleAccount", Singleton<Plugin>.Instance.ActivityContext);
		}
		
	}
}
