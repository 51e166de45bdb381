/*
 * Wraps a Java RequestPriority object that is given a connection type and a RequestListener and is
 * started with execute. WIFI and MOBILE are the connection type strings offered here;
 * getConntectionType and setConntectionType read and change the type on the Java side.
 */
using System;
using UnityEngine;

namespace ZenbeVik {
	public class RequestPriority {
		private static readonly String CLASS = Plugin.PAKAGE + "WebService.RequestPriority";
		
		public static readonly String WIFI = "wf";
		public static readonly String MOBILE = "3g";

		public RequestPriority(RequestListener l) {
			jo_requestpriority = new AndroidJavaObject(CLASS, l);
		}

		public RequestPriority (String connectionType, RequestListener l) {
			jo_requestpriority = new AndroidJavaObject(CLASS, connectionType, l);
		}

		public String getConntectionType () {
			return jo_requestpriority.Call<string> ("getConntectionType");
		}

		public void setConntectionType (String conntectionType) {
			jo_requestpriority.Call ("setConntectionType", conntectionType);
		}
		
		public void execute () {
			if(jo_requestpriority != null) {
				jo_requestpriority.Call("execute");
			}
		}

		private AndroidJavaObject jo_requestpriority;
	}
}
