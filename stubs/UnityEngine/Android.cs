// Stand-in for the Unity engine's Android bridge (AndroidJavaClass, AndroidJavaObject) and the game's Java activity behind it:
// it answers the calls the game makes from what the player was told (launch arguments), shows toasts, web views and
// vibration as printed lines, and does the activity's HTTP posts through WWW, sending each answer back to a GameObject by
// name and method, as the native side's UnitySendMessage does.
using System;
using System.Collections;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // The partner server that the activity's own session start posts to (WWW's loopback setting points it here).
        const string PartnerHost = "http://partner.invalid";
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Dispose() { }

        public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(className); }
        public T Call<T>(string methodName, params object[] args) { return (T)Answer(methodName, args); }
        public void Call(string methodName, params object[] args) { Answer(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)Answer(methodName, args); }
        public void CallStatic(string methodName, params object[] args) { Answer(methodName, args); }

        static object Answer(string method, object[] a)
        {
            switch (method)
            {
                case "getLaunchArguments": return EngineHost.LaunchArguments ?? "";
                case "getPushIdentifier": return "push-" + SystemInfo.deviceUniqueIdentifier;
                case "getDeviceIdentifier": return SystemInfo.deviceUniqueIdentifier;
                case "isNetworkReachable": return true;
                case "getFacebookState": return false;
                case "showToast": EngineHost.Print("[toast] " + a[0]); return null;
                case "openWebview": EngineHost.Print("[web view] " + a[0]); return null;
                case "vibrate": EngineHost.Print("[vibrate] " + a[0] + " ms"); return null;
                case "postHTTP": Post((string)a[0], (string)a[1], (string)a[2], (string)a[3]); return null;
                case "startPlaygroundSession":
                    string[] names = { "vendor_identifier", "ip_address", "softcurrency", "hardcurrency", "progress1", "progress2", "progress3" };
                    Post(PartnerHost + "/startSession", string.Join("&", names.Select((n, i) => n + "=" + Uri.EscapeDataString(Convert.ToString(a[i + 2])))), (string)a[0], (string)a[1]);
                    return null;
            }
            throw new InvalidOperationException("AndroidJavaException: no Java method " + method);
        }

        static void Post(string url, string form, string objectName, string methodName)
        {
            EngineHost.Print("[postHTTP] " + url + " " + form);
            var headers = new Hashtable { { "Content-Type", "application/x-www-form-urlencoded" } };
            var www = new WWW(url, Encoding.UTF8.GetBytes(form), headers);
            GameObject bridge = GameObject.Find("AndroidJavaBridge");
            if (bridge == null)
            {
                bridge = new GameObject("AndroidJavaBridge");
                Object.DontDestroyOnLoad(bridge);
                bridge.AddComponent<NativeReplies>();
            }
            bridge.GetComponent<NativeReplies>().StartCoroutine(NativeReplies.Reply(www, objectName, methodName));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    // Waits for an HTTP answer on the game's thread and hands it to the named object, as UnitySendMessage would.
    internal class NativeReplies : MonoBehaviour
    {
        internal static IEnumerator Reply(WWW www, string objectName, string methodName)
        {
            yield return www;
            if (www.error != null) { EngineHost.Print("[postHTTP] " + www.url + " failed: " + www.error); yield break; }
            GameObject target = GameObject.Find(objectName);
            if (target != null) target.SendMessage(methodName, www.text);
        }
    }
}
