/*
 * Passes a parsed JSON payload on to event listeners.
 */
using System;
using LitJson;

namespace BelsaNex.ClientFramework.Net.Event
{
	public class JsonEventArgs : EventArgs
	{
		public readonly JsonData json;

		public JsonEventArgs(JsonData json)
		{
			this.json = json;
		}
	}
}
