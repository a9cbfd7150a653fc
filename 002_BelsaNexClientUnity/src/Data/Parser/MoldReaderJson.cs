using System.Collections.Generic;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Data.Utils;
using LitJson;

namespace BelsaNex.ClientUnity.Data.Parser
{
	/// <summary>
	/// Reads the whole document, then builds every type's default mold and its subtypes. While it
	/// builds, HasMolds is true and GetMold answers the raw JSON of any mold, so a mold that refers
	/// to another is filled from the document whatever the order of the types.
	/// </summary>
	public class MoldReaderJson : IMoldReader
	{
		private Dictionary<string, JsonData> jsonMolds;

		public bool HasMolds()
		{
			var molds = jsonMolds;
			return molds != null && molds.Count > 0;
		}

		/// <summary>
		/// The JSON of a subtype is its type's default values with the subtype's own on top; an
		/// unknown subtype gives the default, an unknown type null.
		/// </summary>
		public JsonData GetMold(string type, string subtype)
		{
			var molds = jsonMolds;
			JsonData typeData;
			if (molds == null || type == null || !molds.TryGetValue(type, out typeData))
			{
				return null;
			}

			JsonData subtypeData = subtype != null ? typeData.Get(BaseMoldReader.subtypesIdentifier).Get(subtype) : null;
			if (subtypeData == null || !subtypeData.IsObject)
			{
				return typeData;
			}

			var merged = new JsonData();
			merged.SetJsonType(JsonType.Object);
			foreach (string key in typeData.Keys)
			{
				if (key != BaseMoldReader.subtypesIdentifier)
				{
					merged[key] = typeData[key];
				}
			}
			foreach (string key in subtypeData.Keys)
			{
				merged[key] = subtypeData[key];
			}
			merged["subtype"] = subtype;
			return merged;
		}

		public void Parse(IMoldManager moldManagerInterface, string json)
		{
			JsonData document = JsonUtils.ConvertToJsonData(json);
			if (document == null || !document.IsObject)
			{
				LogUtils.LogError("Invalid mold document");
				return;
			}

			MoldManager moldManager = (MoldManager)moldManagerInterface;
			var molds = new Dictionary<string, JsonData>(System.StringComparer.Ordinal);
			foreach (string type in document.Keys)
			{
				JsonData typeData = document[type];
				if (typeData != null && typeData.IsObject)
				{
					molds[type] = typeData;
				}
			}

			jsonMolds = molds;
			try
			{
				foreach (KeyValuePair<string, JsonData> entry in molds)
				{
					ParseMold(moldManager, entry.Key, entry.Value);
				}
			}
			finally
			{
				jsonMolds = null;
			}
		}

		private void ParseMold(MoldManager moldManager, string type, JsonData typeData)
		{
			JsonGameMold mold = moldManager.CreateMold(type);
			if (mold == null)
			{
				return;
			}

			mold.SetMold();
			JsonParserUtils.ParseObject(moldManager, mold, typeData);
			moldManager.Add(mold);

			JsonData subtypes = typeData.Get(BaseMoldReader.subtypesIdentifier);
			if (subtypes == null || !subtypes.IsObject)
			{
				return;
			}

			foreach (string subtype in subtypes.Keys)
			{
				JsonData subtypeData = subtypes[subtype];
				if (subtypeData == null || !subtypeData.IsObject)
				{
					continue;
				}

				// A clone of the default mold just added, named for the subtype.
				JsonGameMold subtypeMold = moldManager.CloneMold(type, subtype);
				if (subtypeMold == null)
				{
					continue;
				}

				subtypeMold.SetMold();
				JsonParserUtils.ParseObject(moldManager, subtypeMold, subtypeData);
				moldManager.Add(subtypeMold);
			}
		}
	}
}
