namespace SocialHandling
{
	/// <summary>
	/// An achievement earned when the linked stat (a counter) reaches the target.
	/// </summary>
	public class StatAchievementData : ValueAchievementData
	{
		private string statId;

		public StatAchievementData(string id, string statId, int target) : base(id, target)
		{
			this.statId = statId;
		}

		public override string StatID
		{
			get
			{
				return statId;
			}
		}
	}
}
