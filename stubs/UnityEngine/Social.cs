// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: the device's local platform, which signs the player in and records the achievements it is sent.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
    }

    public interface ILocalUser
    {
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
    }

    /// <summary>
    /// The platform that Unity uses when no other is set: it keeps everything on the device.
    /// </summary>
    public class Local : ISocialPlatform
    {
        private class LocalUser : ILocalUser
        {
            public string id { get; private set; } = "0";
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback?.Invoke(true);
            }
        }

        private class Achievement : IAchievement
        {
            public Local platform;
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed => percentCompleted >= 100d;
            public DateTime lastReportedDate { get; set; }
        }

        private readonly LocalUser _localUser = new LocalUser();
        private readonly Dictionary<string, Achievement> _reported = new Dictionary<string, Achievement>();

        public ILocalUser localUser => _localUser;

        /// <summary>
        /// Progress is kept per id and never goes down; it fails while nobody is signed in.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!_localUser.authenticated || string.IsNullOrEmpty(achievementID))
            {
                callback?.Invoke(false);
                return;
            }
            if (!_reported.TryGetValue(achievementID, out Achievement achievement))
            {
                achievement = new Achievement { platform = this, id = achievementID };
                _reported[achievementID] = achievement;
            }
            achievement.percentCompleted = Math.Max(achievement.percentCompleted, progress);
            achievement.lastReportedDate = DateTime.Now;
            callback?.Invoke(true);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            if (!_localUser.authenticated)
            {
                callback?.Invoke(new IAchievement[0]);
                return;
            }
            var loaded = new List<IAchievement>();
            foreach (Achievement achievement in _reported.Values)
            {
                loaded.Add(new Achievement { platform = this, id = achievement.id, percentCompleted = achievement.percentCompleted, lastReportedDate = achievement.lastReportedDate });
            }
            callback?.Invoke(loaded.ToArray());
        }

        public IAchievement CreateAchievement() => new Achievement { platform = this };
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform _active;

        public static ISocialPlatform Active
        {
            get => _active ?? (_active = new Local());
            set => _active = value;
        }

        public static ILocalUser localUser => Active.localUser;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);

        public static void LoadAchievements(Action<IAchievement[]> callback) => Active.LoadAchievements(callback);
    }
}
