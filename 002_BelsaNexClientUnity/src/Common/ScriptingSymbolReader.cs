/*
 * Splits a string into ';'-separated symbols one call at a time, using a cursor that ReadSymbol
 * advances and Reset sets back to zero.
 */
using UnityEngine;

namespace BelsaNex.ClientUnity.Common
{
	public class ScriptingSymbolReader
	{
		private readonly string text;
		private int position;

		public ScriptingSymbolReader(string text)
		{
			this.text = text;
			position = 0;
		}

		public string ReadSymbol()
		{
			// After the cursor reaches the end, each further call returns null; the position > 0
			// test lets an empty string reach the case below once.
			if (position > 0 && position >= this.text.Length)
				return null;
			
			// Special case for zero length string
			if (position == 0 && this.text.Length == 0)
			{
				// Setting position to 1 marks the empty string as read, so the next call returns
				// null.
				position = 1;
				return this.text;
			}

			int position_separator = text.IndexOf(';', position);

			if (position_separator == -1)
			{
				if (position < this.text.Length)
				{
					string remainderString = this.text.Substring(position);
					position = this.text.Length;
					return remainderString;
				}
				return null;
			}

			// "A;;B" yields "A", "", "B", while "A;" yields only "A" and then null.
			string symbol = text.Substring(position, position_separator - position);

			position = position_separator + 1;

			return symbol;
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
