/*
 * Achievement handling through Unity's Social API: game ids are mapped to native ids by the
 * achievements container, progress and unlocks are reported asynchronously, and a cached array of
 * achievement states answers every query. The cache is loaded on Initialize and reloaded after
 * each successful report. Every public method first requires an authenticated local user and
 * otherwise returns false, 0 or null. A true result from Unlock or AddProgress only means a report
 * was sent; success shows up later as a message-bus event.
 */
using System;
using Zaltanix.Frameworks.Achievements.Events;
using Zaltanix.Frameworks.Achievements.Model;
using Zaltanix.Messaging;
using UnityEngine.SocialPlatforms;
using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.Achievements.Systems
{
    public class iOSAchievementSystem : IAchievementSystem, IInitializable
    {
        private readonly IAchievementsContainer _achievementsContainer;
        private readonly IMessageBus _messageBus;

        /// <summary>
        /// Last achievement list loaded from the platform; null until the first successful load,
        /// and read only by FindAchievement.
        /// </summary>
        private IAchievement[] _achievements;

        public iOSAchievementSystem(IAchievementsContainer achievementsContainer, IMessageBus messageBus)
        {
            _achievementsContainer = achievementsContainer;
            _messageBus = messageBus;
        }

        public void Initialize()
        {
            RefreshAchievements();
        }

        public bool IsUnlocked(string id)
        {
            if (!Social.localUser.authenticated)
            {
                return false;
            }

            var achievement = FindAchievement(id);
            // An id with no cached entry counts as locked.
            return achievement?.completed ?? false;
        }

        public bool Unlock(string id)
        {
            if (!Social.localUser.authenticated)
            {
                return false;
            }

            if (string.IsNullOrEmpty(id))
            {
                return false;
            }

            var nativeId = _achievementsContainer.GetAchivementNativeId(id);
            if (string.IsNullOrEmpty(nativeId))
            {
                return false;
            }

            // 100 is full completion; the callback runs later, so the event and the cache refresh
            // happen after this method has already returned true.
            Social.ReportProgress(
               nativeId,
               100d,
               (success) =>
               {
                   if (success)
                   {
                       _messageBus.Notify(new AchievementUnlockedEvent(id, nativeId));
                       // Reloads the cache so that IsUnlocked and GetProgress see the new state.
                       RefreshAchievements();
                   }
               });

            return true;
        }

        public bool AddProgress(string id, int progressDelta)
        {
            if (!Social.localUser.authenticated)
            {
                return false;
            }

            if (string.IsNullOrEmpty(id))
            {
                return false;
            }

            var nativeId = _achievementsContainer.GetAchivementNativeId(id);
            if (string.IsNullOrEmpty(nativeId))
            {
                return false;
            }

            // The delta is added to the cached progress, so the platform receives the
            // running total.
            Social.ReportProgress(
               nativeId,
               GetProgress(id) + progressDelta,
               (success) =>
               {
                   if (success)
                   {
                       _messageBus.Notify(new AchievementProgressUpdatedEvent(id, nativeId, progressDelta));
                       // Completion is checked only after the cache reloads, so the new percentage
                       // is read; e.g. cached 90 plus delta 15 reports 105, and once the reloaded
                       // entry shows 100 or more, Unlock sends the 100 report and raises the
                       // unlocked event.
                       RefreshAchievements(() =>
                       {
                           if (GetProgress(id) >= 100d)
                           {
                               Unlock(id);
                           }
                       });
                   }
               });

            return true;
        }

        public double GetProgress(string id)
        {
            if (!Social.localUser.authenticated)
            {
                return 0;
            }

            var achievement = FindAchievement(id);
            // A missing cache or an unknown id yields 0, so AddProgress then reports the delta
            // alone.
            return achievement?.percentCompleted ?? 0d;
        }

        public IAchievement FindAchievement(string id)
        {
            if (!Social.localUser.authenticated)
            {
                return null;
            }

            if (string.IsNullOrEmpty(id))
            {
                return null;
            }

            var nativeId = _achievementsContainer.GetAchivementNativeId(id);
            if (string.IsNullOrEmpty(nativeId))
            {
                return null;
            }

            // Linear search that matches on native id, not game id.
            if (_achievements != null)
            {
                foreach (var achievement in _achievements)
                {
                    if (achievement.id == nativeId)
                    {
                        return achievement;
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Does nothing when unauthenticated, and a null load result keeps the old cache; in both
        /// cases onSuccess never runs.
        /// </summary>
        private void RefreshAchievements(Action onSuccess = null)
        {
            if (Social.localUser.authenticated)
            {
                Social.LoadAchievements(achievements =>
                {
                    if (achievements != null)
                    {
                        _achievements = achievements;
                        onSuccess?.Invoke();
                    }
                });
            }
        }
    }
}
