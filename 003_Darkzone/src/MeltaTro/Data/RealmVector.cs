namespace MeltaTro.Data
{
	/// <summary>
	/// A tile position in a realm.
	/// </summary>
	public class RealmVector
	{
		public readonly int x;
		public readonly int y;

		public RealmVector(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
	}
}
