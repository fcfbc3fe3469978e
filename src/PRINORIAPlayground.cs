/*
 * Connects the game to a remote playground service on Android only, with every native call and web
 * request going through a Java launcher activity. Awake destroys the object on other platforms. On
 * Android, Awake keeps it across scenes, fetches the activity, posts any award token found in the
 * launch arguments and makes each hero hit vibrate for 500 ms. The static methods share
 * mainActivity and sessionToken, so they need Awake to have run first. The update, register and
 * log calls also need HandleSessionStarted to have stored a token.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MiniJSON;

public class PRINORIAPlayground : MonoBehaviour {
	
	private const bool DO_VIBRATE = true;
	private static AndroidJavaObject mainActivity;
	private static string launchArguments;
	private static string sessionToken;
	
	public static string outputMessage = string.Empty;
	
	public string LaunchArguments {
		get {
			return launchArguments;
		}
	}
	
	void Awake() {
		
		if (Application.platform != RuntimePlatform.Android) {
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		
		mainActivity = new AndroidJavaClass("com.pelratra.robotsloveicecream.PlaygroundLauncherActivity").GetStatic<AndroidJavaObject>("instance");
		launchArguments = mainActivity.Call<string>("getLaunchArguments");
		if(launchArguments.Contains("prinoria://award/")) {
			string token = launchArguments.Replace("prinoria://award/", string.Empty);
			// The post passes this object's name and CheckAwardSK, the method that takes the reply
			// string.
			mainActivity.CallStatic("postHTTP", 
				"https://robots.fenvilor.com/award", 
				"token=" + token, 
				"PRINORIAPlayground", 
				"CheckAwardSK");
		}
		
		Hero.OnHeroHit += delegate{
			Vibrate(500);
			return 0;
		};
	}

	/// <summary>
	/// Needs the reply to be a JSON object. When success reads exactly "true", it waits two seconds
	/// and then awards 1000 through the JSON string {"amount":"1000"}.
	/// </summary>
	public IEnumerator CheckAwardSK(string response) {
		
		Dictionary<string, object> answers = ( Dictionary<string,object> ) Json.Deserialize(response);	
		if(answers.ContainsKey("success") && answers["success"].ToString() == "true")
		{
			yield return new WaitForSeconds(2);
			GameSettings.Instance.AwardFreeSK("{\"amount\":\"" + 1000 + "\"}");
		}
	}

	void OnGUI()
	{
		GUI.Label(new Rect(0,0,500,200), outputMessage);
	}
	
	public static void StartPlaygroundSession(double softcurrency = 0, double hardcurrency = 0, int progress1 = 0, int progress2 = 0, int progress3 = 0) {
		if (Application.platform == RuntimePlatform.Android) {
			string ipAddress = Network.player.ipAddress;
			string deviceIdentifier = SystemInfo.deviceUniqueIdentifier;
			mainActivity.CallStatic("startPlaygroundSession", "PRINORIAPlayground", "HandleSessionStarted", deviceIdentifier, ipAddress, softcurrency, hardcurrency, progress1, progress2, progress3);		
		}
	}
	
	public static void UpdatePlaygroundSession(double softcurrency = 0, double hardcurrency = 0, int progress1 = 0, int progress2 = 0, int progress3 = 0) {
		if (Application.platform == RuntimePlatform.Android) {
			// Builds a form-style string. For example, softcurrency 12 and progress1 3 give
			// "softcurrency=12&hardcurrency=0&progress1=3&progress2=0&progress3=0&session_token="
			// followed by the token, which adds nothing while sessionToken is still null.
			string args = "softcurrency=" + softcurrency
					+ "&hardcurrency=" + hardcurrency
					+ "&progress1=" + progress1
					+ "&progress2=" + progress2
					+ "&progress3=" + progress3
					+ "&session_token=" + sessionToken;
			mainActivity.CallStatic("postHTTP", "https://robots.fenvilor.com/updateSession", args, "PRINORIAPlayground", "Ignore");
		}		
	}
	
	public static void RegisterWithPlayground () {
		
		mainActivity.CallStatic("openWebview", "https://robots.fenvilor.com/register?session_token=" + sessionToken);	
	}
	
	public static void LogEvent(string type = "", string key = "", string value = "") {
		mainActivity.CallStatic("postHTTP", "https://robots.fenvilor.com/logEvent", "type=" + type + "&key=" + key + "&value=" + value + "&session_token=" + sessionToken, "PRINORIAPlayground", "Ignore");
	}
	
	/// <summary>
	/// Stores the reply's session_token field for the update, register and log calls.
	/// </summary>
	public void HandleSessionStarted(string reply) {
		Dictionary<string, object> answers = ( Dictionary<string,object> ) Json.Deserialize(reply);
		sessionToken = (string)answers["session_token"];
	}
	
	public static void ShowFreeSKSuccess() {
		mainActivity.CallStatic("showToast", "1000 free SK for you!", true);
	}
	
	
	public static void Vibrate (long millis) {
		mainActivity.CallStatic("vibrate", millis);
	}
	
	public void Ignore(string ignore) {
	}
}
