// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a local platform
// whose user signs in as the local user of the setting SDK_LOCAL_USER (unset: sign-in is refused);
// achievement progress is kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Sdk;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		string id { get; }
		string userName { get; }
	}

	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
	}

	internal sealed class LocalSocialPlatform
	{
		private sealed class Player : ILocalUser
		{
			public bool authenticated { get; private set; }
			public string id { get; private set; }
			public string userName { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				LocalUser user = LocalUser.Current;
				authenticated = user != null;
				id = user?.Id;
				userName = user?.Name;
				callback?.Invoke(authenticated);
			}
		}

		private sealed class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
		}

		private readonly Player player = new Player();
		private readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

		public ILocalUser localUser { get { return player; } }

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback?.Invoke(player.authenticated ? achievements.Values.ToArray<IAchievement>() : new IAchievement[0]);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!player.authenticated || string.IsNullOrEmpty(achievementID))
			{
				callback?.Invoke(false);
				return;
			}
			Achievement achievement;
			if (!achievements.TryGetValue(achievementID, out achievement))
			{
				achievements[achievementID] = achievement = new Achievement { id = achievementID };
			}
			achievement.percentCompleted = Math.Max(achievement.percentCompleted, Math.Min(progress, 100.0));
			callback?.Invoke(true);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		private static readonly LocalSocialPlatform Active = new LocalSocialPlatform();

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			Active.LoadAchievements(callback);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}
	}
}
