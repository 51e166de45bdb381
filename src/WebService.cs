/*
 * Sets up the static state of the Java WebService and registers the user at startup. Awake, on the
 * surviving instance only, hands the current activity and the inspector ApplicationId to Java. It
 * then executes a RequestInsertUser whose RequestListener calls RequestUserSucces or
 * RequestUserFailed. On success the user ID parsed from the JSON reply is stored on the Java side
 * through setUserId. Each static accessor opens a new Java class handle per call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenbeVik {
	public class WebService : SingletonDontDestroy<WebService> {
		
		[Header("Numero de identificador de la aplicación:")]
		public int ApplicationId;
		
		public WebService() {
		}
		
		private static readonly String CLASS = Plugin.PAKAGE + "WebService.WebService";
		
		public static void setContext(AndroidJavaObject context) {
			AndroidJavaClass clazz = new AndroidJavaClass(CLASS);
			clazz.CallStatic ("setContext", context);
		}
		
		/// <summary>
		/// Only this getter catches Java exceptions and returns null; the other accessors let them
		/// propagate.
		/// </summary>
		public static AndroidJavaObject getContext() {
			try {
				AndroidJavaClass clazz = new AndroidJavaClass(CLASS);
				return clazz.CallStatic<AndroidJavaObject> ("getContext");
			} catch(Exception) {
			}
			return null;
		}
		
		public static int getApplicationId() {
			AndroidJavaClass clazz = new AndroidJavaClass(CLASS);
			return clazz.CallStatic<int>("getApplicationId");
		}
		
		public static void setApplicationId(int applicationId) {
			AndroidJavaClass clazz = new AndroidJavaClass(CLASS);
			clazz.CallStatic("setApplicationId", applicationId);
		}
		
		public static int getUserId() {
			AndroidJavaClass clazz = new AndroidJavaClass(CLASS);
			return clazz.CallStatic<int>("getUserId");
		}
		
		public static void setUserId(int userId) {
			AndroidJavaClass clazz = new AndroidJavaClass(CLASS);
			clazz.CallStatic("setUserId", userId);
		}
		
		public override void Awake () {
			base.Awake();
			// Keeps a destroyed duplicate from setting the context again and registering the user
			// a second time.
			if(Instance != this) {
				return;
			}
			
			setContext(Singleton<Plugin>.Instance.ActivityContext);
			setApplicationId(ApplicationId);

			RequestListener reqListener = new RequestListener(RequestUserSucces, RequestUserFailed);
			RequestInsertUser request = new RequestInsertUser(reqListener);
			request.execute();
		}

		protected void RequestUserSucces (String json) {
			Debug.Log("WebService::RequestUserSucces() > " + json);
			
			try {
				// Expects a reply such as {"result":[{"USUARIO_ID":42}]} and reads only the first
				// element of result. A reply that is not an object, a result that is not a list,
				// or an element that is not an object throws and ends in the catch below.
				Dictionary<String,object> data = Json.Deserialize(json) as Dictionary<String,object>;
				if(data.ContainsKey("result")) {
					List<object> result = data["result"] as List<object>;
					if(result.Count > 0){
						Dictionary<String,object> user = result[0] as Dictionary<String,object>;
						if(user.ContainsKey("USUARIO_ID")) {
							// Unboxing works only if the number is boxed as exactly long, so 42
							// stored as long gives setUserId(42); any other boxed type throws
							// InvalidCastException, which the catch logs.
							setUserId((int)(long)user["USUARIO_ID"]);
							Debug.Log("User ID: " + getUserId());
						}					
					}
				}
			} catch(Exception e){
				Debug.Log("WebService::RequestUserSucces() > " + e.Message);
			}
		}
		
		protected void RequestUserFailed (int code) {
			Debug.Log("WebService::RequestUserFailed() > http web service error : " + code);
		}
	}
}
