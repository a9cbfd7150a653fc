namespace SocialHandling
{
	/// <summary>
	/// The achievements tied to one counter or objective, keyed by its subtype, and the flags that
	/// say how the set is checked.
	/// </summary>
	public class AchievementSet
	{
		public AchievementSet(string key, AchievementData[] achievements) : this(key, AchievementSetFlag.NoFlags, achievements)
		{
		}

		public AchievementSet(string key, AchievementSetFlag flags, AchievementData[] achievements)
		{
			this.key = key;
			this.flags = flags;
			this.achievements = achievements;
		}

		public string key;
		public AchievementSetFlag flags;
		public AchievementData[] achievements;

		/// <summary>
		/// True when every bit of the given flags is set.
		/// </summary>
		public bool HasFlag(AchievementSetFlag flag)
		{
			return (flags & flag) == flag;
		}
	}
}
