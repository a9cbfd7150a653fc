namespace SocialHandling
{
	/// <summary>
	/// An achievement earned when the tracked value reaches the target.
	/// </summary>
	public class ValueAchievementData : AchievementData
	{
		private int target;

		public ValueAchievementData(string id, int target) : base(id)
		{
			this.target = target;
		}

		public override int StatTarget
		{
			get
			{
				return target;
			}
		}
	}
}
