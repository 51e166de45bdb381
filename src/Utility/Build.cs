/*
 * Reads the Android SDK_INT version number from android.os.Build$VERSION on each access to
 * SDK_INIT, disposing the Java class handle afterwards.
 */
using System;
using UnityEngine;

namespace ZenbeVik.Utility {
	public class Build {
		public Build() {
		}
		
		private static readonly String CLASS = Plugin.PAKAGE + "android.os.Build";

		public class VERSION {
			public VERSION() {
			}
			
			private static readonly String CLASS = "android.os.Build$VERSION";
			
			public static int SDK_INIT {
				get {
					using (AndroidJavaClass clazz = new AndroidJavaClass(CLASS)) {
						return clazz.GetStatic<int>("SDK_INT");
					}
				}
			}
		}

	}
}
