// Stand-in for the Unity engine's social API (UnityEngine.Social, UnityEngine.SocialPlatforms) and the game service behind
// it: the local user signs in, and the achievement progress and leaderboard scores reported are kept for the run and
// printed. The achievements the service knows are the ones the game's config (Resources Config/GameData) lists for
// the platform.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Active starts as this stub's Local platform whatever Application.platform reports,
        /// unlike Unity, which uses Game Center on iOS.
        /// </summary>
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { Active.LoadAchievementDescriptions(callback); }
        public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
        public static IAchievement CreateAchievement() { return Active.CreateAchievement(); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile { string id { get; } }
    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }
    public interface IAchievementDescription { string id { get; } }
    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
        void ReportProgress(Action<bool> callback);
    }
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        IAchievement CreateAchievement();
        void ShowAchievementsUI();
    }

    // The platform Unity runs when no other is active; the Play Games stand-in builds on it.
    public class Local : ISocialPlatform
    {
        readonly LocalUser user = new LocalUser();
        protected readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public ILocalUser localUser { get { return user; } }

        public void ReportProgress(string achievementID, double percent, Action<bool> callback)
        {
            if (user.authenticated)
            {
                progress[achievementID] = Math.Max(percent, progress.GetValueOrDefault(achievementID));
                EngineHost.Print("[achievement] " + achievementID + " " + progress[achievementID].ToString("0.#") + "%");
            }
            callback?.Invoke(user.authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
            {
                scores[board] = Math.Max(score, scores.GetValueOrDefault(board, long.MinValue));
                EngineHost.Print("[leaderboard] " + board + " " + score + " (best " + scores[board] + ")");
            }
            callback?.Invoke(user.authenticated);
        }

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            // Unity's Local platform does not read the game's config. Here the descriptions are
            // the achievement ids that Config/GameData lists under the ios attribute on iPhone and
            // under android elsewhere. Before sign-in the list is empty.
            TextAsset config = Resources.Load<TextAsset>("Config/GameData");
            string attribute = Application.platform == RuntimePlatform.IPhonePlayer ? "ios" : "android";
            IEnumerable<string> ids = config == null ? Enumerable.Empty<string>()
                : XDocument.Parse(config.text).Descendants("achievement").Select(e => (string)e.Attribute(attribute)).Where(id => id != null);
            callback(user.authenticated ? ids.Select(id => (IAchievementDescription)new Achievement(this) { id = id }).ToArray() : new IAchievementDescription[0]);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(user.authenticated ? progress.Select(p => (IAchievement)new Achievement(this) { id = p.Key, percentCompleted = p.Value }).ToArray() : new IAchievement[0]);
        }

        public IAchievement CreateAchievement() { return new Achievement(this); }

        public void ShowAchievementsUI()
        {
            EngineHost.Print("[achievements] " + string.Join(", ", progress.Select(p => p.Key + " " + p.Value.ToString("0.#") + "%")));
        }

        class LocalUser : ILocalUser
        {
            public string id { get { return "local-player"; } }
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback)
            {
                if (!authenticated) EngineHost.Print("[sign-in] " + id + " signed in");
                authenticated = true;
                callback?.Invoke(true);
            }
        }

        class Achievement : IAchievement, IAchievementDescription
        {
            readonly Local platform;
            public Achievement(Local platform) { this.platform = platform; }
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed { get { return percentCompleted >= 100d; } }
            public void ReportProgress(Action<bool> callback) { platform.ReportProgress(id, percentCompleted, callback); }
        }
    }
}
