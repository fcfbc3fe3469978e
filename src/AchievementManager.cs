/*
 * Connects the game's achievement trackers to the platform's game service. Init activates the Play
 * Games platform and signs the player in. On success, the service's achievement descriptions
 * become report handles in iosAchievements, and the ones already completed are dropped. Each
 * remaining id whose VO is known then gets a tracker object built by AddAchievement. Trackers
 * listen to game events and call UpdateAchievement, which sends progress by one of three routes
 * and drops a handle once it reads as completed. A failed sign-in is remembered in DataStore, so
 * later launches stop asking.
 */
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AchievementManager
{
    /// <summary>
    /// Tracker names are matched against AchievementVO.name in AddAchievement, not against service
    /// ids.
    /// </summary>
    private const string FLAVOR = "flavor";
    private const string STOCKED = "stocked";
    private const string POWER = "power";
    private const string ALL_POWER = "allpower";
    private const string COMPLETIONIST = "completionist";
    private const string BRIGHT_FUTURE = "brightfuture";
    private const string CHIPS_AHOY = "chipsahoy";
    private const string PEAUTIFUL = "peautiful";
    private const string STAR_FILLED_SKY = "starfilledsky";
    private const string SAVIOR = "savior";
    private const string PERFECT_RUN = "perfectrun";
    private const string CLOSE_CALL = "closecall";
    private const string GOLDEN = "golden";
    private const string OVER_ACHIEVER = "overachiever";
    private const string SLOW_DOWN = "slowdown";
    private const string BEAMED = "beamed";

    private static AchievementManager instance;

    /// <summary>
    /// Report handles keyed by service id; it is created only after descriptions load, and it
    /// shrinks as achievements complete.
    /// </summary>
    private Dictionary<string, IAchievement> iosAchievements;
    /// <summary>
    /// Holds the tracker built for each id; AddAchievement throws if the same id is added twice.
    /// </summary>
    private Dictionary<string, DA_Achievement> activeAchievements;
    /// <summary>
    /// Must be filled before sign-in completes, because the load callback indexes it by id without
    /// a null check.
    /// </summary>
    public Dictionary<string, AchievementVO> achievementVOs;

    /// <summary>
    /// Created lazily on first use; as a plain class rather than a component, it isn't tied to any
    /// scene.
    /// </summary>
    public static AchievementManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AchievementManager();
            }
            return instance;
        }
    }

    public void Init()
    {
        PlayGamesPlatform.Activate();
        // Any stored value under this key, even false, skips sign-in, because only the key's
        // presence is checked.
        if (!DataStore.hasKey("DO_NOT_PLAY_GAMES"))
        {
            Social.Active.localUser.Authenticate(ProcessAuthentication);
        }
    }

    /// <summary>
    /// Called by the sign-in attempt. On success it loads the descriptions first, so every id the
    /// service knows gets a handle before the player's own progress is loaded and used to prune
    /// them.
    /// </summary>
    public void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Social.LoadAchievementDescriptions(descriptions =>
            {
                if (descriptions.Length > 0)
                {
                    iosAchievements = new Dictionary<string, IAchievement>();
                    foreach (IAchievementDescription description in descriptions)
                    {
                        IAchievement achievement = Social.CreateAchievement();
                        achievement.id = description.id;
                        iosAchievements[description.id] = achievement;
                    }
                    Social.LoadAchievements(ProcessLoadedAchievements);
                }
                else
                {
                    Debug.Log("Failed to load achievement descriptions");
                }
            });
        }
        else
        {
            Debug.Log("Failed to authenticate -- NO GAMECENTER FOR YOU");
            // Recorded so that Init skips sign-in on every later launch.
            DataStore.setBool("DO_NOT_PLAY_GAMES", true);
        }
    }

    /// <summary>
    /// Resets the tracker table and removes handles for achievements the player has already
    /// completed. It then builds trackers only for what is left, so finished achievements never
    /// listen to events. With no loaded achievements, nothing is removed and every described id is
    /// considered.
    /// </summary>
    private void ProcessLoadedAchievements(IAchievement[] achievements)
    {
        activeAchievements = new Dictionary<string, DA_Achievement>();
        if (achievements.Length == 0)
        {
            Debug.Log("Error: no achievements found");
        }
        else
        {
            Debug.Log("Got " + achievements.Length + " achievements");
            for (int i = 0; i < achievements.Length; i++)
            {
                if (achievements[i].completed)
                {
                    Debug.Log("ACHIEVEMENT COMPLETE: " + achievements[i].id);
                    iosAchievements.Remove(achievements[i].id);
                }
            }
        }

        foreach (IAchievement achievement in iosAchievements.Values)
        {
            // Ids the service knows but the game has no VO for are logged and get no tracker.
            if (!achievementVOs.ContainsKey(achievement.id))
            {
                Debug.LogWarning("UNRECOGNIZED ACHIEVEMENT: " + achievement.id);
            }
            else
            {
                AddAchievement(achievement.id, achievementVOs[achievement.id].name);
            }
        }
    }

    private void ProcessLoadedAchievements(Dictionary<string, AchievementVO> achievements)
    {
        activeAchievements = new Dictionary<string, DA_Achievement>();
        if (achievements.Count == 0)
        {
            Debug.Log("Error: no achievements found");
        }
        else
        {
            foreach (KeyValuePair<string, AchievementVO> pair in achievements)
            {
                if (achievementVOs.ContainsKey(pair.Value.ID))
                {
                    AddAchievement(pair.Value.ID, pair.Value.name);
                }
            }
        }
    }

    /// <summary>
    /// Chooses the tracker class by the VO's name, and each tracker's constructor subscribes it to
    /// its game events. Names that match no case, or whose case adds nothing, produce no tracker.
    /// </summary>
    private void AddAchievement(string id, string achievementName)
    {
        switch (achievementName)
        {
            case FLAVOR:
                activeAchievements.Add(id, new Achievement_AddedFlavor(achievementVOs[id]));
                break;
            case STOCKED:
                activeAchievements.Add(id, new Achievement_Stocked(achievementVOs[id]));
                break;
            case POWER:
                activeAchievements.Add(id, new Achievement_Power(achievementVOs[id]));
                break;
            case ALL_POWER:
                activeAchievements.Add(id, new Achievement_AllPower(achievementVOs[id]));
                break;
            case COMPLETIONIST:
                activeAchievements.Add(id, new Achievement_Completionist(achievementVOs[id]));
                break;
            case BRIGHT_FUTURE:
                activeAchievements.Add(id, new Achievement_BrightFuture(achievementVOs[id]));
                break;
            case CHIPS_AHOY:
                activeAchievements.Add(id, new Achievement_ChipsAhoy(achievementVOs[id]));
                break;
            case PEAUTIFUL:
                activeAchievements.Add(id, new Achievement_Peautiful(achievementVOs[id]));
                break;
            case STAR_FILLED_SKY:
                activeAchievements.Add(id, new Achievement_StarFilledSky(achievementVOs[id]));
                break;
            case SAVIOR:
                activeAchievements.Add(id, new Achievement_Savior(achievementVOs[id]));
                break;
            case PERFECT_RUN:
                break;
            case CLOSE_CALL:
                activeAchievements.Add(id, new Achievement_CloseCall(achievementVOs[id]));
                break;
            case GOLDEN:
                break;
            case OVER_ACHIEVER:
                break;
            case SLOW_DOWN:
                activeAchievements.Add(id, new Achievement_SlowDown(achievementVOs[id]));
                break;
            case BEAMED:
                activeAchievements.Add(id, new Achievement_Beamed(achievementVOs[id]));
                break;
        }
    }

    /// <summary>
    /// Does nothing when the player isn't signed in. It logs ids whose handle was never loaded or
    /// was removed after completion. The handle's percent is set first so the Amazon route can
    /// report through it.
    /// </summary>
    public void UpdateAchievement(string id, double completion = 100d, int increment = 0)
    {
        if (Social.localUser.authenticated)
        {
            if (iosAchievements.ContainsKey(id))
            {
                iosAchievements[id].percentCompleted = completion;
                // Amazon builds report through the handle itself. Other builds report a percentage
                // when increment is 0, and otherwise step the Play Games counter by increment.
                if (GameSettings.GetBuildPlatform().Equals(GameSettings.BuildPlatforms.AMAZON))
                {
                    iosAchievements[id].ReportProgress(result =>
                    {
                        if (result)
                        {
                            if (iosAchievements.ContainsKey(id) && iosAchievements[id].completed)
                            {
                                iosAchievements.Remove(id);
                            }
                        }
                        else
                        {
                            Debug.Log("Failed to report progress");
                        }
                    });
                }
                else if (increment == 0)
                {
                    // The callback drops the handle once it reads as completed, whether or not the
                    // report succeeded.
                    Social.ReportProgress(id, completion, success =>
                    {
                        if (iosAchievements.ContainsKey(id) && iosAchievements[id].completed)
                        {
                            iosAchievements.Remove(id);
                        }
                    });
                }
                else
                {
                    ((PlayGamesPlatform)Social.Active).IncrementAchievement(id, increment, success =>
                    {
                        if (success && iosAchievements.ContainsKey(id) && iosAchievements[id].completed)
                        {
                            iosAchievements.Remove(id);
                        }
                    });
                }
            }
            else
            {
                Debug.Log("DONT RECOGNIZE ACHIEVEMENT WITH ID " + id + " ON IOS");
            }
        }
    }
}
