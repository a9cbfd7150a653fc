namespace BelsaNex.ClientUnity.Data.Parser
{
	/// <summary>
	/// Where one mold's JSON object stands in a document: its property name, the position of its
	/// opening brace and its length, braces included.
	/// </summary>
	public class MoldOffset
	{
		public readonly string name;
		public readonly int position;
		public readonly int length;

		public MoldOffset(string name, int position, int length)
		{
			this.name = name;
			this.position = position;
			this.length = length;
		}
	}
}
