/*
 * Wraps a Java request object of this class name, built with an optional sdk number and a
 * RequestListener that receives its result; execute starts the request and getSdk reads the number
 * back from Java.
 */
using System;
using UnityEngine;

namespace ZenbeVik {
	public class RequestInitializateChartboost {
		private static readonly String CLASS = Plugin.PAKAGE + "WebService.RequestInitializateChartboost";
		
		public RequestInitializateChartboost(RequestListener l) {
			jo_request = new AndroidJavaObject(CLASS, l);
		}

		public RequestInitializateChartboost (int sdk, RequestListener l) {
			jo_request = new AndroidJavaObject(CLASS, sdk, l);
		}

		public int getSdk () {
			return jo_request.Call<int> ("getSdk");
		}
		
		public void execute () {
			if(jo_request != null) {
				jo_request.Call("execute");
			}
		}
		
		private AndroidJavaObject jo_request;

	}
}
