// Stand-in for the plug-in's web service and its Java client (com.zenbevik.WebService): each request answers its
// listener, on the next frame, with the text of <RequestClassName>.json from the folder named by ZENBEVIK_WEBSERVICE
// (by default the WebService folder shipped beside this file), onFailure(404) when there is no such file, and
// onFailure(-1) when the device is offline.
using System;
using System.IO;
using Stubs;
using UnityEngine;

namespace com.zenbevik.WebService
{
    public class WebService
    {
        private static object s_context;
        private static int s_applicationId;
        private static int s_userId;

        public static void setContext(object context) { s_context = context; }
        public static object getContext() { return s_context; }
        public static void setApplicationId(int applicationId) { s_applicationId = applicationId; }
        public static int getApplicationId() { return s_applicationId; }
        public static void setUserId(int userId) { s_userId = userId; }
        public static int getUserId() { return s_userId; }

        internal static void Reset()
        {
            s_context = null;
            s_applicationId = s_userId = 0;
        }
    }

    public abstract class Request
    {
        private readonly AndroidJavaProxy m_listener;

        protected Request(AndroidJavaProxy listener)
        {
            m_listener = listener;
        }

        public void execute()
        {
            string folder = Environment.GetEnvironmentVariable("ZENBEVIK_WEBSERVICE") ?? Path.Combine(AppContext.BaseDirectory, "WebService");
            string file = Path.Combine(folder, GetType().Name + ".json");
            bool online = Device.Online;
            Debug.Log("WebService::" + GetType().Name + "::execute()");
            PlayerLoop.Post(() => {
                if (!online)
                    m_listener.Invoke("onFailure", new object[] { -1 });
                else if (!File.Exists(file))
                    m_listener.Invoke("onFailure", new object[] { 404 });
                else
                    m_listener.Invoke("onSuccess", new object[] { File.ReadAllText(file) });
            });
        }
    }

    public class RequestPriority : Request
    {
        private string m_conntectionType;

        public RequestPriority(AndroidJavaProxy listener) : base(listener) { }
        public RequestPriority(string conntectionType, AndroidJavaProxy listener) : base(listener) { m_conntectionType = conntectionType; }

        public string getConntectionType() { return m_conntectionType; }
        public void setConntectionType(string conntectionType) { m_conntectionType = conntectionType; }
    }

    public class RequestInsertUser : Request
    {
        public RequestInsertUser(AndroidJavaProxy listener) : base(listener) { }
    }

    public class RequestInitializateChartboost : Request
    {
        private readonly int m_sdk;

        public RequestInitializateChartboost(AndroidJavaProxy listener) : base(listener) { }
        public RequestInitializateChartboost(int sdk, AndroidJavaProxy listener) : base(listener) { m_sdk = sdk; }

        public int getSdk() { return m_sdk; }
    }
}
