/*
 * Implements the Java IRequestListener interface so Java requests can call back into C#. onSuccess
 * forwards the result string and onFailure forwards the integer code to the delegates given at
 * construction; when a delegate is missing, that callback does nothing.
 */
using System;
using UnityEngine;

namespace ZenbeVik {
	public class RequestListener : AndroidJavaProxy {

		public RequestListener() : base(CLASS) {
		}

		public RequestListener (RequestListenerSucces succes) : base(CLASS) {
			m_onSuccess += succes;
		}
		
		public RequestListener (RequestListenerSucces succes, RequestListenerFailure failure) : base(CLASS) {
			m_onSuccess += succes;
			m_onFailure += failure;
		}
		
		
		public void onSuccess (String result) {
			if(m_onSuccess != null) {
				m_onSuccess(result);
			}
		}
		
		public void onFailure (int code) {
			if(m_onFailure != null) {
				m_onFailure(code);
			}
		}

		private static readonly String CLASS = Plugin.PAKAGE + "WebService.IRequestListener";
		
		protected RequestListenerSucces m_onSuccess;
		protected RequestListenerFailure m_onFailure;
	}
}
