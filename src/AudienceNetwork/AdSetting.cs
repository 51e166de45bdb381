/*
 * Registers a hashed device id as a test device by calling the static Java AdSettings method.
 */
using System;
using UnityEngine;

namespace ZenbeVik.AudienceNetwork {
	public class AdSetting {
		private static readonly String CLASS = "com.facebook.ads.AdSettings";

		public static void addTestDevice(String hashedId) {
			using (AndroidJavaClass clazz = new AndroidJavaClass(CLASS)) {
				clazz.CallStatic("addTestDevice", hashedId);
			}
		}
	}
}
