namespace BelsaNex.ClientUnity.Bookmark
{
	/// <summary>
	/// A saved map position; a null name shows the default bookmark label.
	/// </summary>
	public class Bookmark
	{
		public readonly int x;
		public readonly int y;
		public string name;

		public Bookmark ( int x, int y, string name )
		{
			this.x = x;
			this.y = y;
			this.name = name;
		}
	}
}
