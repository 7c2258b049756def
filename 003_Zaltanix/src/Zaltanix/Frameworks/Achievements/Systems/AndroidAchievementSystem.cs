/*
 * Tracks achievements through Unity's Social API, mapping game ids to native ids with the
 * achievements container. Initialize loads the achievement list asynchronously into a cache, and
 * unlock and progress queries read that cache, so they report false or 0 until the load has
 * finished. Unlock reports full progress. On success it publishes an AchievementUnlockedEvent and
 * reloads the cache.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Zaltanix.Frameworks.Achievements.Events;
using Zaltanix.Frameworks.Achievements.Model;
using Zaltanix.Messaging;
using Zenject;

namespace Zaltanix.Frameworks.Achievements.Systems
{
	public class AndroidAchievementSystem : IAchievementSystem, IInitializable
	{
		private readonly IAchievementsContainer _achievementsContainer;
		private readonly IMessageBus _messageBus;
		/// <summary>
		/// Filled by the LoadAchievements callback. It stays null until the first load succeeds,
		/// and a null result never overwrites it.
		/// </summary>
		private IAchievement[] _achievements;

		public AndroidAchievementSystem(IAchievementsContainer achievementsContainer, IMessageBus messageBus)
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
			if (!Social.Active.localUser.authenticated)
			{
				return false;
			}

			var achievement = FindAchievement(id);
			// Comparing to true maps a missing achievement to false.
			return achievement?.completed == true;
		}

		public bool Unlock(string id)
		{
			if (!Social.Active.localUser.authenticated)
			{
				return false;
			}

			if (string.IsNullOrEmpty(id))
			{
				return false;
			}

			var nativeAchievementId = _achievementsContainer.GetAchivementNativeId(id);
			if (string.IsNullOrEmpty(nativeAchievementId))
			{
				return false;
			}

			// 100 means fully complete. The callback runs later, so returning true only means the
			// report was sent, not that it succeeded.
			Social.ReportProgress(nativeAchievementId, 100d, achievementSuccess =>
			{
				if (achievementSuccess)
				{
					_messageBus.Notify(new AchievementUnlockedEvent(id, nativeAchievementId));
					RefreshAchievements();
				}
			});

			return true;
		}

		public bool AddProgress(string id, int progressDelta)
		{
			if (!Social.Active.localUser.authenticated)
			{
				return false;
			}

			if (string.IsNullOrEmpty(id))
			{
				return false;
			}

			var nativeAchievementId = _achievementsContainer.GetAchivementNativeId(id);
			if (string.IsNullOrEmpty(nativeAchievementId))
			{
				return false;
			}

			return true;
		}

		public double GetProgress(string id)
		{
			if (!Social.Active.localUser.authenticated)
			{
				return 0d;
			}

			var achievement = FindAchievement(id);
			return achievement?.percentCompleted ?? 0d;
		}

		private void RefreshAchievements(Action onSuccess = null)
		{
			if (!Social.Active.localUser.authenticated)
			{
				return;
			}

			Social.LoadAchievements(achievements =>
			{
				if (achievements != null)
				{
					_achievements = achievements;
					onSuccess?.Invoke();
				}
			});
		}

		/// <summary>
		/// Looks up the native id and scans the cache. Returns null when the user is
		/// unauthenticated, the id has no mapping, or the cache is not loaded yet.
		/// </summary>
		public IAchievement FindAchievement(string id)
		{
			if (!Social.Active.localUser.authenticated)
			{
				return null;
			}

			if (string.IsNullOrEmpty(id))
			{
				return null;
			}

			var androidAchievementId = _achievementsContainer.GetAchivementNativeId(id);
			if (string.IsNullOrEmpty(androidAchievementId))
			{
				return null;
			}

			if (_achievements != null)
			{
				foreach (var achievement in _achievements)
				{
					if (achievement.id == androidAchievementId)
						return achievement;
				}
			}

			return null;
		}
	}
}
