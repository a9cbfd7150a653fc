namespace MeltaTro.Analytics
{
	/// <summary>
	/// The Adjust event tokens of the game's milestones (UAManager.SendAdjustEvent). Each token is
	/// the event's own name: the app's Adjust dashboard issues none to this build.
	/// </summary>
	public static class AdjustToken
	{
		public const string logins10 = "logins10";
		public const string logins20 = "logins20";
		public const string logins30 = "logins30";
		public const string retention7 = "retention7";
		public const string retention14 = "retention14";
		public const string retention30 = "retention30";
		public const string retention90 = "retention90";
		public const string startedHQ3 = "startedHQ3";
		public const string startedHQ4 = "startedHQ4";
		public const string startedHQ5 = "startedHQ5";
		public const string startedHQ7 = "startedHQ7";
		public const string startedHQ10 = "startedHQ10";
		public const string tutorialNewPlayer = "tutorialNewPlayer";
		public const string tutorialMainObjective = "tutorialMainObjective";
		public const string tutorialLevelUpHQ = "tutorialLevelUpHQ";
		public const string tutorialCollection = "tutorialCollection";
		public const string tutorialCompleted = "tutorialCompleted";
		public const string viewedWorldMap = "viewedWorldMap";
	}
}
