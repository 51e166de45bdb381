// Stand-in for the Android device's platform classes and the plug-in's Java side (com.zenbevik.*), named as the Java
// classes that the plug-in reaches through the bridge; their answers come from the settings in Stubs.Device.
using Stubs;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static Activity currentActivity = new Activity();
    }

    public class Activity
    {
        /// <summary>
        /// Returns the activity itself, unlike Android, where getApplicationContext gives the
        /// process's Application object rather than the activity.
        /// </summary>
        public Activity getApplicationContext()
        {
            return this;
        }
    }
}

namespace android.os
{
    public class Build
    {
        public class VERSION
        {
            /// <summary>
            /// A property that reads Stubs.Device.ApiLevel, where Android has a static final field
            /// fixed by the device; GetStatic finds either one.
            /// </summary>
            public static int SDK_INT { get { return Device.ApiLevel; } }
        }
    }
}

namespace android.net
{
    public class NetworkInfo
    {
        private readonly int m_type;

        public NetworkInfo(int type)
        {
            m_type = type;
        }

        public int getType()
        {
            return m_type;
        }
    }
}

namespace com.zenbevik.Utility
{
    public class Connectivity
    {
        public static android.net.NetworkInfo getActiveNetworkInfo(object context)
        {
            return Device.Online ? new android.net.NetworkInfo(Device.ConnectionType) : null;
        }

        public static android.net.NetworkInfo getNetworkInfo(int type, object context)
        {
            return Device.Online && Device.ConnectionType == type ? new android.net.NetworkInfo(type) : null;
        }

        public static bool isNetworkConnected(object context)
        {
            return Device.Online;
        }
    }

    public class Account
    {
        public static string getGoogleAccount(object context)
        {
            return Device.GoogleAccount;
        }
    }
}

namespace com.zenbevik.Unity
{
    // The game view's padding, kept in px as Android does; dp are turned into px with the screen density.
    public class UnityPlayerResizable
    {
        private static int s_left, s_top, s_right, s_bottom;

        public static void setPaddingDp(int left, int top, int right, int bottom)
        {
            s_left = Px(left);
            s_top = Px(top);
            s_right = Px(right);
            s_bottom = Px(bottom);
            Debug.Log("UnityPlayerResizable::setPaddingDp() > " + left + ", " + top + ", " + right + ", " + bottom);
        }

        public static int getPaddingDpLeft() { return Dp(s_left); }
        public static int getPaddingDpTop() { return Dp(s_top); }
        public static int getPaddingDpRight() { return Dp(s_right); }
        public static int getPaddingPxBottom() { return s_bottom; }

        private static int Px(int dp) { return (int)(dp * Device.Density + 0.5f); }
        private static int Dp(int px) { return (int)(px / Device.Density + 0.5f); }

        internal static void Reset()
        {
            s_left = s_top = s_right = s_bottom = 0;
        }
    }
}
