using System;
using UnityEngine;

namespace ZenbeVik {
	/// <summary>
	/// Wraps the Java android.net.NetworkInfo; the type is one of the Utility.Connectivity constants.
	/// </summary>
	public class NetworkInfo {
		public NetworkInfo(AndroidJavaObject jo) {
			jo_networkinfo = jo;
		}

		public int getType () {
			return jo_networkinfo.Call<int> ("getType");
		}

		private AndroidJavaObject jo_networkinfo;
	}
}
