namespace MeltaTro.ChatSystem
{
	/// <summary>
	/// The id that stands for none: a channel the server has not given (0), or "from the start" for a
	/// chat poll's last id.
	/// </summary>
	public static class UniqueId
	{
		public const long invalid = 0;
	}
}
