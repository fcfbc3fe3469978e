/*
 * Signs the local player in through the active social platform on start, then draws an
 * immediate-mode debug panel on each GUI event showing the promotion flag, the screen size text
 * and an accumulating log. Two buttons report achievement progress and append the outcome to that
 * log. The increment path casts Social.Active to PlayGamesPlatform, so it needs that platform to
 * be the active one.
 */
using System;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;


public class OMG_Zalvano : MonoBehaviour {

    private bool isPromo;
    public Vector2 button1Position;
    public Vector2 button2Position;
    public int buttonWidth;
    public int buttonHeight;
    public string WinAchievementID;
    public string IncrementalAchievementID;
    public Vector2 debugTextPosition;
    string debugText;
    public float delay = 6f;
    /// <summary>
    /// Remaining authentication attempts; starting at 1, the first DoCheckup drops it to 0 and
    /// cancels any repeating invoke.
    /// </summary>
    int debugTimesCount = 1;
    string results = string.Empty;
    int incrementCount;

    void OnEnable() {
        // Removed again in OnDisable, so the handler is registered once per enable.
        GameSettings.OnMainMenuGoing += HandleOnMainMenuGoing;

        // The float cast avoids integer division: 1920 by 1080 gives about 1.78 rather than 1.
        float aspectRatio = (float)Screen.width / Screen.height;

        results = string.Format(UI_Manager.AssetTag + " width: {0}, height: {1}, aspectRatio: {2}", Screen.width, Screen.height, aspectRatio);
        Debug.Log(results);
    }

    void OnDisable() {
        GameSettings.OnMainMenuGoing -= HandleOnMainMenuGoing;
    }

    void HandleOnMainMenuGoing(string data) {

    }

    void OnGUI() {

        // Debug and Set Promo
        isPromo = GameSettings.Instance.GetIsPromotionLive();
        // The flag is read again on every GUI event, so this label follows changes live.
        GUI.Label(new Rect(0, 0, 400, 100), "Promo is: " + isPromo);

        GUI.Label(new Rect(0, 120, 400, 500), results);

        if (GUI.Button(new Rect(button1Position.x, button1Position.y, buttonWidth, buttonHeight), "Win Achievement!")) {
            WinAchievement();
        }

        if (GUI.Button(new Rect(button2Position.x, button2Position.y, buttonWidth, buttonHeight), "Increment Achievement!")) {
            IncrementAchievement();
        }

        // Shows the log built up by the checkup and achievement callbacks.
        GUI.Label(new Rect(debugTextPosition.x, debugTextPosition.y, 300, 600), debugText);
        

    }


    void Start() {
        GameSettings.Instance.Setup();


        debugText = "Waiting on Authentication : " + Social.Active.localUser.id;
        incrementCount = 0;
        // Tries authentication once right away; DoCheckup cancels repeats itself when attempts run
        // out.
        DoCheckup();
    }

    void DelayAchievements() {
        debugText += "\n" + "DelayAchievements";
        // Calls DoCheckup after 0.1 seconds, then every 3 seconds, until the attempt count or the
        // callback cancels it.
        InvokeRepeating("DoCheckup", 0.1f, 3f);
       
    }

    void DoCheckup() {
        debugText += "\n" + "DoCheckup: " + Time.time;
        // The result arrives later in CheckupAchievementsCallback.
        Social.Active.localUser.Authenticate(CheckupAchievementsCallback);

        debugTimesCount--;

        if (debugTimesCount == 0) {
            debugText += "\n" + "Cancelling checkup. no more attempts to authenticate will be made.";
            CancelInvoke("DoCheckup");
        }

    }

    void CheckupAchievementsCallback(bool success) {
        if (success) {
            debugText += "\n" + "User Authenticated";
        }
        else {
            debugText += "\n" + "User NOT Authenticated";
        }

        // Either outcome stops any further repeating checkups.
        CancelInvoke("DoCheckup");
    }

    void WinAchievement() {
        Debug.Log("Won Achievement");

        // Reporting 100 percent marks the achievement complete; the achievements screen opens only
        // when the report succeeds.
        if (WinAchievementID != null)
            Social.ReportProgress(WinAchievementID, 100.0, (bool success) => {
                // handle success or failure
                if (success) {
                    debugText += "Reported Progress Successfully! Won Achievement!";
                    Social.ShowAchievementsUI();
                }
                else {
                    debugText += "Did not report progress successfully.";
                }
                
            });
    }

    void IncrementAchievement() {
        Debug.Log("Incremented Achievement");

        // Each press adds one step, so the progress follows the running press count.
        incrementCount++;
        if (IncrementalAchievementID != null) {
            ((PlayGamesPlatform)Social.Active).IncrementAchievement(IncrementalAchievementID, 1, (bool success) => {
                // handle success or failure
                if (success) {
                    debugText += "Reported Progress Successfully! Incremented Achievement to " + incrementCount + ".";
                    Social.ShowAchievementsUI();
                }
                else {
                    debugText += "Did not report progress successfully.";
                }
                
            });
        }
    }

}
