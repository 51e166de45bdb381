using System;
using UnityEngine;

namespace ZenbeVik {
	public class RequestInsertUser {
		private static readonly String CLASS = Plugin.PAKAGE + "WebService.RequestInsertUser";

		/// <summary>
		/// The Java request reads the context and application id set on the web service.
		/// </summary>
		public RequestInsertUser(RequestListener l) {
			jo_request = new AndroidJavaObject(CLASS, l);
		}

		public void execute () {
			if(jo_request != null) {
				jo_request.Call("execute");
			}
		}

		private AndroidJavaObject jo_request;
	}
}
