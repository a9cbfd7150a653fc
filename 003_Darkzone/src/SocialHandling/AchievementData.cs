namespace SocialHandling
{
	public class AchievementData
	{
		public AchievementData(string id)
		{
			this.id = id;
		}

		public string id;

		/// <summary>
		/// Null by default, meaning no stat is linked.
		/// </summary>
		public virtual string StatID
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// How many times an action must be repeated in order to earn the achievement.
		/// </summary>
		public virtual int StatTarget
		{
			// Defaults to one action.
			get
			{
				return 1;
			}
		}
	}
}
