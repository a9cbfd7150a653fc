/*
 * Holds one read-only string as the data for a text event.
 */
using System;

namespace BelsaNex.ClientFramework.Net.Event
{
	public class TextEventArgs : EventArgs
	{
		public readonly string text;

		public TextEventArgs(string text)
		{
			this.text = text;
		}
	}
}
