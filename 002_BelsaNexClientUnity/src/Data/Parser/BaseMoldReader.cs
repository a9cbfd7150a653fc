using BelsaNex.ClientUnity.Data.Interfaces;

namespace BelsaNex.ClientUnity.Data.Parser
{
	/// <summary>
	/// A mold document is one JSON object: each property names a mold type and holds that type's
	/// default mold, whose "subtypes" object holds the subtypes, each over the default's values.
	/// </summary>
	public abstract class BaseMoldReader : IMoldReader
	{
		public const string subtypesIdentifier = "subtypes";

		public abstract void Parse(IMoldManager moldManager, string json);

		/// <summary>
		/// Skips white space from start; position is -1 and character '\0' when none is left.
		/// </summary>
		protected static void FindNextCharacter(string json, int start, out int position, out char character)
		{
			for (int i = start; i < json.Length; i++)
			{
				if (!char.IsWhiteSpace(json[i]))
				{
					position = i;
					character = json[i];
					return;
				}
			}

			position = -1;
			character = '\0';
		}

		protected abstract bool FindEndArray(string json, int start, out int position);

		protected abstract bool FindEndObject(string json, int start, out int position);
	}
}
