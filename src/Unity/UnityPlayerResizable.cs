/*
 * Sets and reads the game view's padding through static calls on a Java class in the plugin's
 * package. Each call opens and disposes its own class handle.
 */
using System;
using UnityEngine;

namespace ZenbeVik.Unity {
	/// <summary>
	/// Padding of the game view inside the player, so a banner can have its own strip.
	/// </summary>
	public class UnityPlayerResizable {
		private static readonly String CLASS = Plugin.PAKAGE + "Unity.UnityPlayerResizable";

		public static void setPaddingDp(int left, int top, int right, int bottom) {
			using (AndroidJavaClass clazz = new AndroidJavaClass(CLASS)) {
				clazz.CallStatic("setPaddingDp", left, top, right, bottom);
			}
		}

		public static int PaddingDpLeft { get { return getPadding("getPaddingDpLeft"); } }

		public static int PaddingDpTop { get { return getPadding("getPaddingDpTop"); } }

		public static int PaddingDpRight { get { return getPadding("getPaddingDpRight"); } }

		/// <summary>
		/// Unlike the other three padding values, this one is read from getPaddingPxBottom.
		/// </summary>
		public static int PaddingPxBottom { get { return getPadding("getPaddingPxBottom"); } }

		private static int getPadding(String method) {
			using (AndroidJavaClass clazz = new AndroidJavaClass(CLASS)) {
				return clazz.CallStatic<int>(method);
			}
		}
	}
}
