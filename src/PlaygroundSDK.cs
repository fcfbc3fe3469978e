/*
 * Connects the game to a remote playground service on Android and iOS. It uses a Java activity on
 * Android and native functions on iOS for network checks, device and launch data, notices and web
 * views. The static constructor creates a persistent GameObject carrying this component, so first
 * use of the type sets it up, and Awake then reads launch data and starts FireCoroutines. Every
 * network request is wrapped in a factory and put on coroutineQueue, which runs them one at a time
 * in order. StartPlaygroundSession obtains sessionToken, and update, log and register calls that
 * find no token queue a retry that restarts the session first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;
using MiniJSON;

public class PlaygroundSDK : MonoBehaviour {

	private const bool DO_VIBRATE = true;
	private static AndroidJavaObject mainActivity;
	private static string launchArguments;
	private static string pushIdentifier;
	private static string sessionToken;

	/// <summary>
	/// Component used to start coroutines from static code. Awake sets it on supported platforms,
	/// and the static constructor sets it as well.
	/// </summary>
	private static PlaygroundSDK instance = null;

	[DllImport("__Internal")]
	static extern void _ShowNotice(string title, string message);

	[DllImport("__Internal")]
	static extern void _OpenWebView(string url);

	[DllImport("__Internal")]
	static extern string _GetLaunchArguments();

	[DllImport("__Internal")]
	static extern string _GetPushIdentifier();

	[DllImport("__Internal")]
	static extern bool _IsNetworkReachable();

	[DllImport("__Internal")]
	static extern string _GetDeviceIdentifier();

	// Define a 'safe' queue. This is so that coroutines can be queued up asynchronously and still be
	// run on the game thread, effectively forcing them to use the Unity main thread for spawning.
	private static Queue<Func<IEnumerator>> coroutineQueue;

	// Keep track of the last session values to allow for re-attempts
	private static double dsc;
	private static double dhc;
	private static int dp1;
	private static int dp2;
	private static int dp3;

	public string LaunchArguments {
		get {
			return launchArguments;
		}
	}

	private string outputMessage = string.Empty;

	/// <summary>
	/// Starts ten seconds in the past, so a back press once Time.time is above zero shows the toast
	/// rather than quitting.
	/// </summary>
	static float lastQuitAttempt = -10f;

	/// <summary>
	/// Runs on first use of the type. AddComponent runs Awake at once, so the platform check and
	/// native setup have already happened by the time instance is assigned here.
	/// </summary>
	static PlaygroundSDK () {
		FB.Init(delegate { return; } );
		GameObject go = new GameObject ();
		PlaygroundSDK component = go.AddComponent<PlaygroundSDK>();
		go.name = "PlaygroundSDK";
		instance = component;
	}

	void Awake() {
		Debug.Log ("awake");
		// Only run this code on appropriate platforms
		if ((Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) || Application.isEditor) {
			instance = null;
			Destroy(gameObject);
			return;
		}
		// This is a persistent Unity class
		DontDestroyOnLoad(gameObject);
		instance = this;

		// Build a queue of items to process, and then run them in the fireCoroutines() function
		coroutineQueue = new Queue<Func<IEnumerator>>();
		StartCoroutine(FireCoroutines());

		// Query the native layer for the launch arguments and push identifier
		switch(Application.platform) {
			case RuntimePlatform.Android:
				mainActivity = new AndroidJavaClass("com.pelratra.robotsloveicecream.PlaygroundLauncherActivity").GetStatic<AndroidJavaObject>("instance");
				launchArguments = mainActivity.Call<string>("getLaunchArguments");
				pushIdentifier = mainActivity.Call<string>("getPushIdentifier");
				break;
			case RuntimePlatform.IPhonePlayer:
				launchArguments = _GetLaunchArguments();
				pushIdentifier = _GetPushIdentifier();
				break;
			// Cannot be reached, because the check at the top of Awake has already returned for
			// every other platform.
			default:
				throw new System.PlatformNotSupportedException("Cannot get launch arguments from unsupported platform!");
		}

		// Parse and award launch arguments
		if(launchArguments != null && launchArguments.Contains("prinoria://award/")) {
			Dictionary<string, object> args = new Dictionary<string, object>();
			args.Add("token", launchArguments.Replace("prinoria://award/", string.Empty));
			// The callback cannot yield, so it starts CheckAwardSK as its own coroutine on
			// instance.
			coroutineQueue.Enqueue(() => PostJSON("https://robots.fenvilor.com/award", args, delegate(object obj) {
				instance.StartCoroutine(CheckAwardSK(obj));
			}));
		}
	}

	/// <summary>
	/// Takes at most one factory per frame and waits for its coroutine to finish before taking the
	/// next, so queued requests never overlap. A factory that returns null is skipped, such as
	/// PostJSON with a failed assertion or a retry delegate. An exception thrown while calling the
	/// factory is logged, and the loop carries on.
	/// </summary>
	IEnumerator FireCoroutines() {
		while(true) {
			if(coroutineQueue.Count > 0) {
				IEnumerator ie = null;
				try { // Do not block or interrupt the gaming thread
					ie = coroutineQueue.Dequeue()();
				} catch(Exception e) {
					Debug.Log("Error in FireCoroutines(): " + e.Message);
				}
				if(ie != null) {
					Debug.Log("Starting a new coroutine!");
					yield return StartCoroutine(ie);
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Expects the deserialized reply as a string-keyed dictionary. Only a success value whose text
	/// is exactly "true" leads, after five seconds, to an award of 1000.
	/// </summary>
	public IEnumerator CheckAwardSK(object obj) {
		Dictionary<string, object> answers = (Dictionary<string,object>)obj;
		if(answers.ContainsKey("success") && answers["success"].ToString() == "true") {
			yield return new WaitForSeconds(5);
			GameSettings.Instance.AwardFreeSK("{\"amount\":\"" + 1000 + "\"}");
		}
	}

	/// <summary>
	/// On resume, asks the activity whether a Facebook sign-up is pending; mainActivity is set only
	/// on Android, so this does nothing on iOS. A successful login awards 1000 and then requests
	/// the profile and the likes in parallel.
	/// </summary>
	private void OnApplicationPause(bool paused) {
		if (!paused && mainActivity != null && mainActivity.CallStatic<bool>("getFacebookState") && !FB.IsLoggedIn) {
			FB.Login("email,user_likes", delegate(FBResult result) {
				if(FB.IsLoggedIn) {
					GameSettings.Instance.AwardFreeSK("{\"amount\":\"" + 1000 + "\"}");
					string userJSON = null;
					string likesJSON = null;
					// Each Graph callback stores its text and posts only if the other reply has
					// already arrived. So whichever reply comes second sends one body holding both
					// replies, with sessionToken.
					FB.API ("/me", Facebook.HttpMethod.GET, delegate(FBResult r2) {
						userJSON = r2.Text;
						if(likesJSON != null) {
							string output = "{\"session_token\":\"" + sessionToken + "\"" + ",\"user\":" + userJSON + ",\"likes\":" + likesJSON + "}";
							Debug.Log("JSON STRING length:  " + output.Length);
							Hashtable headers = new Hashtable();
							headers.Add("Content-Type", "application/json");
							headers.Add("Content-Length", output.Length);
							WWW www = new WWW("https://robots.fenvilor.com/facebook_register", System.Text.Encoding.UTF8.GetBytes(output), headers);
						}
					});
					FB.API ("/me/likes", Facebook.HttpMethod.GET, delegate(FBResult r3) {
						likesJSON = r3.Text;
						if(userJSON != null) {
							string output = "{\"session_token\":\"" + sessionToken + "\"" + ",\"user\":" + userJSON + ",\"likes\":" + likesJSON + "}";
							Debug.Log("JSON STRING length:  " + output.Length);
							Hashtable headers = new Hashtable();
							headers.Add("Content-Type", "application/json");
							headers.Add("Content-Length", output.Length);
							WWW www = new WWW("https://robots.fenvilor.com/facebook_register", System.Text.Encoding.UTF8.GetBytes(output), headers);
						}
					});
				}
			});
		}
	}

	/// <summary>
	/// Replaces the launch arguments and repeats Awake's award handling. It needs coroutineQueue,
	/// so Awake must have run on a supported platform.
	/// </summary>
	public void SetLaunchArguments(string val) {
		Debug.Log ("Unity SetLaunchArguments");
		Debug.Log ("Unity SetLaunchArguments val: " + val);
		launchArguments = val;
		// Parse and award launch arguments
		if(launchArguments != null && launchArguments.Contains("prinoria://award/")) {
			Dictionary<string, object> args = new Dictionary<string, object>();
			args.Add("token", launchArguments.Replace("prinoria://award/", string.Empty));
			coroutineQueue.Enqueue(() => PostJSON("https://robots.fenvilor.com/award", args, delegate(object obj) {
				instance.StartCoroutine(CheckAwardSK(obj));
			}));
		}
	}

	void OnGUI()
	{
		GUI.Label(new Rect(0,0,1000,200), outputMessage);
	}
	
	/// <summary>
	/// Offline, nothing is saved or sent, so a later retry reuses the previous values. The
	/// assertion is checked when FireCoroutines dequeues the request, not now. Because the queue
	/// waits for each request to finish, a second queued start finds the token already set and is
	/// skipped, while a failed start leaves it null for the next attempt.
	/// </summary>
	public static void StartPlaygroundSession(double softcurrency = 0, double hardcurrency = 0, int progress1 = 0, int progress2 = 0, int progress3 = 0) {
		Debug.Log ("Call: StartPlaygroundSession");
		if (!IsNetworkReachable()) return;
		// Save these for a re-attempt
		dsc = softcurrency;
		dhc = hardcurrency;
		dp1 = progress1;
		dp2 = progress2;
		dp3 = progress3;
		string ipAddress = Network.player.ipAddress;
		string deviceIdentifier = GetDeviceIdentifier();
		Dictionary<string, object> args = new Dictionary<string, object>();
		args.Add("api_key", "YOUR_API_KEY");
		args.Add("vendor_identifier", deviceIdentifier);
		args.Add("ip_address", ipAddress);
		args.Add("push_identifier", pushIdentifier);
		args.Add("softcurrency", softcurrency);
		args.Add("hardcurrency", hardcurrency);
		args.Add("progress1", progress1);
		args.Add("progress2", progress2);
		args.Add("progress3", progress3);
		args.Add("open_count", DataStore.getInt("TIMES_APP_OPENED"));
		args.Add("debug", Debug.isDebugBuild);
		args.Add("android", RuntimePlatform.Android == Application.platform);
		
		// Data structure is session_token, show_url_in_web_view, award_sk
		coroutineQueue.Enqueue(() => PostJSON("https://robots.fenvilor.com/startSession", args, delegate(object obj) {
			// Runs inside PostJSON's try block. A missing session_token key, or the
			// NotImplementedException below, is therefore logged there and does not stop the
			// queue.
			Dictionary<string, object> answers = (Dictionary<string,object>)obj;
			Debug.Log ("Made it back...");
			sessionToken = (string)answers["session_token"];
			if(answers.ContainsKey("show_url_in_web_view")) {
				switch(Application.platform) {
					case RuntimePlatform.Android:
						mainActivity.CallStatic("openWebview", (string)answers["show_url_in_web_view"]);
						break;
					case RuntimePlatform.IPhonePlayer:
						_OpenWebView((string)answers["show_url_in_web_view"]);
						break;
					default:
						throw new System.PlatformNotSupportedException("Unable to open webview on unsupported platform!");
				}
			} else if(answers.ContainsKey("award_sk")) {
				throw new System.NotImplementedException("Awarding sprinkles from server direct not yet implemented!");
			}
		}, delegate { return sessionToken == null; })); // This assertion ensures that the startSession() function will only be run once
	}

	/// <summary>
	/// Restarts the session with the values saved by the last StartPlaygroundSession, or zeros if
	/// there are none, and then re-queues the caller's delegate. The queue is first in, first out,
	/// so the new start request runs before the delegate. The delegate calls the original method
	/// again and returns null, so that method either goes ahead with the token or queues another
	/// retry. When offline, the delegate is dropped.
	/// </summary>
	static IEnumerator ReAttemptPlaygroundSession(Func<IEnumerator> callback) {
		Debug.Log ("Call: ReAttemptPlaygroundSession");
		if(sessionToken == null) { // If this has failed, wait one second before trying again
			yield return new WaitForSeconds(1);
		}
		StartPlaygroundSession(dsc, dhc, dp1, dp2, dp3);
		if(IsNetworkReachable()) {
			coroutineQueue.Enqueue(callback); // Re-schedule an attempt to run the callback on the main thread
		}
	}
	
	/// <summary>
	/// The retry delegate captures these parameters, so the values sent after a retry are the ones
	/// from this call.
	/// </summary>
	public static void UpdatePlaygroundSession(double softcurrency = 0, double hardcurrency = 0, int progress1 = 0, int progress2 = 0, int progress3 = 0) {
		Debug.Log ("Call: UpdatePlaygroundSession");
		if (coroutineQueue == null) return; // Awake found no supported platform
		// Retry safety mechanism, ensures that everything will sync when the session is valid
		if(sessionToken == null) {
			coroutineQueue.Enqueue(() => ReAttemptPlaygroundSession(delegate {
				UpdatePlaygroundSession(softcurrency, hardcurrency, progress1, progress2, progress3);
				return null;
			}));
			return;
		}
		// Continue with normal update
		Dictionary<string, object> args = new Dictionary<string, object>();
		args.Add("softcurrency", softcurrency);
		args.Add("hardcurrency", hardcurrency);
		args.Add("progress1", progress1);
		args.Add("progress2", progress2);
		args.Add("progress3", progress3);
		args.Add("session_token", sessionToken);
		coroutineQueue.Enqueue(() => PostJSON("https://robots.fenvilor.com/updateSession", args, null));
	}
	
	public static void RegisterWithPlayground () {
		Debug.Log ("Call: RegisterWithPlayground()");
		// Offline on iOS the call stops after the notice. Offline on Android it shows the toast
		// but carries on, and a retry then drops its delegate because the network is unreachable.
		if(Application.platform == RuntimePlatform.IPhonePlayer && !_IsNetworkReachable()) {
			_ShowNotice("They've taken the Internet!", "Make sure you're connected to the Internet to collect your free Sprinkletonium!");
			return;
		} else if(Application.platform == RuntimePlatform.Android && !mainActivity.Call<bool>("isNetworkReachable")) {
			mainActivity.CallStatic("showToast", "Requires Internet connection", true);
		}
		Debug.Log("Session token for Playground: " + (sessionToken != null ? "present" : "missing"));
		if (coroutineQueue == null) return; // Awake found no supported platform
		
		// Retry mechanism, allows sign-in if the session is valid
		if(sessionToken == null) {
			coroutineQueue.Enqueue(() => ReAttemptPlaygroundSession(delegate {
				RegisterWithPlayground();
				return null;
			}));
			return;
		}
		
		switch(Application.platform) {
			case RuntimePlatform.Android:
				mainActivity.CallStatic("openWebview", "https://robots.fenvilor.com/register?session_token=" + sessionToken);
				break;
			case RuntimePlatform.IPhonePlayer:
				_OpenWebView("https://robots.fenvilor.com/register?session_token=" + sessionToken);
				break;
			default:
				throw new System.PlatformNotSupportedException("Unable to open webview on unsupported platform!");
		}
	}
	
	/// <summary>
	/// Sends one event with the token. With no token, it queues a session retry first, as
	/// UpdatePlaygroundSession does.
	/// </summary>
	public static void LogEvent(string type = "", string key = "", string value = "") {
		Debug.Log ("Call: LogEvent");
		if (coroutineQueue == null) return; // Awake found no supported platform
		if(sessionToken == null) {
			coroutineQueue.Enqueue(() => ReAttemptPlaygroundSession(delegate {
				LogEvent(type, key, value);
				return null;
			}));
			return;
		}
		Dictionary<string, object> args = new Dictionary<string, object>();
		args.Add("type", type);
		args.Add("key", key);
		args.Add("value", value);
		args.Add("session_token", sessionToken);
		coroutineQueue.Enqueue(() => PostJSON("https://robots.fenvilor.com/logEvent", args, null));
	}
	
	/// <summary>
	/// Shows the free-currency message as a toast on Android and as a native notice on iOS.
	/// </summary>
	public static void ShowFreeSKSuccess() {
		switch(Application.platform) {
			case RuntimePlatform.Android:
				mainActivity.CallStatic("showToast", "1000 free SK for you!", true);
				break;
			case RuntimePlatform.IPhonePlayer:
				_ShowNotice("Enjoy Your Sprinkletonium!", "Free Sprinkletonium is yours.");
				break;
			default:
				throw new System.PlatformNotSupportedException("Unable to open webview on unsupported platform!");
		}
	}
	
	/// <summary>
	/// For example, a first press at Time.time 30 shows the toast and stores 30. A press at 35
	/// falls within ten seconds and quits, while a press at 45 shows the toast again. This relies
	/// on mainActivity from Awake on Android.
	/// </summary>
	public static void ShowQuitMessaging() {
		if(Time.time - lastQuitAttempt > 10f) { // Display quit message only if the user has not pushed quit recently
			lastQuitAttempt = Time.time;
			mainActivity.CallStatic("showToast", "Press \"back\" again to exit", true);
		} else { // If the user has pushed quit within the last ten seconds, close down the game completely
			Application.Quit();
		}
	}
	
	/// <summary>
	/// Passes the deserialized reply to callback. When offline it yields one frame and never calls
	/// callback.
	/// </summary>
	public static IEnumerator GetJSON(string url, Action<object> callback = null) {
		Debug.Log ("Call: GetJSON");
		if (IsNetworkReachable()) {
			WWW www = new WWW(url);
			yield return www;
			if(callback != null) callback(Json.Deserialize(www.text));
		} else {
			yield return null;
		}
	}

	/// <summary>
	/// This overload is not an iterator, so the assertion runs as soon as FireCoroutines calls the
	/// factory. A false result returns null, and the request is never sent.
	/// </summary>
	public static IEnumerator PostJSON(string url, IDictionary<string, object> items, Action<object> callback, Func<bool> assertion) {
		return assertion() ? PostJSON(url, items, callback) : null;
	}

	/// <summary>
	/// Its body, including the reachability check, runs only once the coroutine is started. The
	/// callback gets the deserialized reply only when the reply text is non-empty. Anything thrown
	/// while deserializing or inside the callback is logged instead of ending the coroutine.
	/// </summary>
	public static IEnumerator PostJSON(string url, IDictionary<string, object> items, Action<object> callback = null) {
		Debug.Log ("Call: PostJSON: " + url);
		
		if (IsNetworkReachable()) {
			string json = Json.Serialize(items);
			Hashtable headers = new Hashtable();
			headers.Add("Content-Type", "application/json");
			headers.Add("Content-Length", json.Length);
			WWW www = new WWW(url, System.Text.Encoding.UTF8.GetBytes(json), headers);
			yield return www;
			try {
				if(callback != null && www.text != null && www.text != string.Empty)
					callback(Json.Deserialize(www.text));
			} catch(Exception e) {
				Debug.Log("POST Error: " + e.Message);
			}
		} else {
			yield return null;
		}
	}
	
	/// <summary>
	/// Any other platform, the editor included, counts as offline, so PostJSON and GetJSON send
	/// nothing there.
	/// </summary>
	public static bool IsNetworkReachable () {
		switch(Application.platform) {
			case RuntimePlatform.Android:
				return mainActivity.Call<bool>("isNetworkReachable");
			case RuntimePlatform.IPhonePlayer:
				return _IsNetworkReachable();
			default:
				return false;
		}
	}
	
	public static string GetDeviceIdentifier () {
		switch(Application.platform) {
			case RuntimePlatform.Android:
				return mainActivity.Call<string>("getDeviceIdentifier");
			case RuntimePlatform.IPhonePlayer:
				return _GetDeviceIdentifier();
			default:
				return string.Empty;
		}
	}
}
