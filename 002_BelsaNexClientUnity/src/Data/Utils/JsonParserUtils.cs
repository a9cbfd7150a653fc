/*
 * Walks the keys of a JSON object and passes each key and its value to a parser callback. The
 * callback is either an IJsonDataParser's ParseKey or a delegate. Input that is null or not an
 * object is ignored, and an exception on one key is logged before the loop goes on with the rest.
 */
using System;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;
using UnityEngine;

namespace BelsaNex.ClientUnity.Data.Utils
{
	public static class JsonParserUtils
	{
		public static void ParseObject ( MoldManager moldManager, IJsonDataParser parser, JsonData data )
		{
			ParseObject(moldManager, parser.ParseKey, data);
		}

		public static void ParseObject ( MoldManager moldManager, JsonParserDelegate Parser, JsonData data )
		{
			if (data == null || !data.IsObject)
			{
				return;
			}

			foreach (string key in data.Keys)
			{
				try
				{
					Parser(moldManager, key, data[key]);
				}
				catch (Exception e)
				{
					var subtype = data.Get("subtype").GetString(false);
					// For player, realm and alliance objects, only the failing value's JSON type
					// is logged, not the whole object.
					if (subtype != null && (subtype == "player" || subtype == "realm" || subtype == "alliance"))
					{
						var value = data[key];
						FrameworkLogger.Error("Failed to parse key: " + key + " value: " + (value != null ? value.GetJsonType().ToString() : "null") + " Message: " + e.Message + Environment.NewLine + e.StackTrace);
						continue;
					}
					
					FrameworkLogger.Error("Failed to parse key: " + key + " Message: " + e.Message + Environment.NewLine + "[json=" + data.ToJson() + "]" + Environment.NewLine + e.StackTrace);
				}
			}
		}
	}
}
