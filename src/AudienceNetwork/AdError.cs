/*
 * Wraps a Java ad error and reads its code and message through the Java getters on each call.
 */
using System;
using UnityEngine;

namespace ZenbeVik.AudienceNetwork {
	public class AdError {
		public AdError(AndroidJavaObject jo) {
			jo_error = jo;
		}

		public int getErrorCode() {
			return jo_error.Call<int>("getErrorCode");
		}

		public String getErrorMessage() {
			return jo_error.Call<string>("getErrorMessage");
		}

		private AndroidJavaObject jo_error;
	}
}
