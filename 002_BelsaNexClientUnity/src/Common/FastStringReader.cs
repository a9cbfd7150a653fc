using UnityEngine;

namespace BelsaNex.ClientUnity.Common
{
	/// <summary>
	/// Returns lines without their "\n" or "\r\n" ending. An empty text returns one empty line,
	/// then null.
	/// </summary>
	public class FastStringReader
	{
		private readonly string text;
		private int position;

		public FastStringReader(string text)
		{
			this.text = text;
			position = 0;
		}

		public string ReadLine()
		{
			if (position > 0 && position >= text.Length)
				return null;

			// Special case for zero length string
			if (position == 0 && text.Length == 0)
			{
				position = 1;
				return text;
			}
			
			int increment = 1;
			// The '\r' check uses the first '\n' found, not the current position, so a "\r\n" just
			// before position would also be handled.
			int endPosition = text.IndexOf('\n', position);
			// Care for ending position which is actually position minus 2 i.e "\r\n"
			if (endPosition >= 1 && text[endPosition - 1] == '\r')
			{
				// For "ab\r\ncd" this gives endPosition 2, and the next read starts at 4.
				endPosition--;
				// Remember to skip the '\r' character if using the maximum position to find
				// the next new line character
				increment = 2;
			}

			if (endPosition == -1)
			{
				if (position < this.text.Length)
				{
					string remainderString = this.text.Substring(position);
					position = this.text.Length;
					return remainderString;
				}
				return null;
			}

			string line = text.Substring(position, endPosition - position);

			position = endPosition + increment;

			return line;
		}

		public int GetPosition()
		{
			return position;
		}

		public void Reset()
		{
			position = 0;
		}
	}
}
