// Stand-in for the Google Play Games plug-in (GooglePlayGames.PlayGamesPlatform): Activate makes it the active social
// platform; incremental achievements count the steps reported, kept for the run and printed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        readonly Dictionary<string, int> steps = new Dictionary<string, int>();

        public static PlayGamesPlatform Activate()
        {
            var platform = new PlayGamesPlatform();
            Social.Active = platform;
            return platform;
        }

        public void IncrementAchievement(string achievementID, int stepsToIncrement, Action<bool> callback)
        {
            if (localUser.authenticated)
            {
                steps[achievementID] = steps.GetValueOrDefault(achievementID) + stepsToIncrement;
                EngineHost.Print("[achievement] " + achievementID + " +" + stepsToIncrement + " steps (" + steps[achievementID] + " in all)");
            }
            callback?.Invoke(localUser.authenticated);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    // The plug-in's basic API namespace, which OMG_Zalvano imports and does not use.
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
}
