using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Common;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Data.Utils;
using LitJson;
using System.Collections.Generic;
using LibJsonSchema;

namespace BelsaNex.ClientUnity.Data.Parser
{
	// EXPERIMENTAL
	public class MoldReaderExperimental : BaseMoldReader
	{
		/// <summary>
		/// Splits the document into one offset per top-level property whose value is an object,
		/// parses lower-complexity schema documents first, and clones subtypes from their parent
		/// mold after it is added.
		/// </summary>
		public override void Parse(IMoldManager moldManagerInterface, string json)
		{
			List<MoldOffset> values = GetObjectPropertyExperimental(json, 0);
			if (values == null)
				return;
			MoldManager moldManager = (MoldManager)moldManagerInterface;
			JsonSchema schema = moldManager.GetSchema();
			if (schema != null)
			{
				// Now sort by least complex values first so that we catch dependency errors
				SchemaComplexityComparer comparer = new SchemaComplexityComparer(schema, false);
				// Names with no schema document get int.MaxValue complexity, so they sort after
				// every known document.
				values.Sort(comparer);
			}
			// ParseJsonObject always removes the value it is given, and may remove dependencies
			// too, so this loop ends once the list is empty.
			while (values.Count > 0)
			{
				// Take the first one and remove
				MoldOffset firstValue = values[0];
				// Run the parse
				ParseJsonObject(moldManager, json, firstValue, values);
			}
		}

		/// <summary>
		/// Returns the first offset with an exact, case-sensitive name match, or null once that
		/// mold has been parsed and removed.
		/// </summary>
		private MoldOffset GetDependencyMold(List<MoldOffset> list, string name)
		{
			for (int i = 0, imax = list.Count; i < imax; i++)
			{
				MoldOffset value = list[i];
				if (value.name.Equals(name))
				{
					return value;
				}
			}
			return null;
		}

		/// <summary>
		/// A dependency that is parsed here is removed from the list, so each offset is parsed at
		/// most once even if several molds depend on it.
		/// </summary>
		private void ParseJsonObject(MoldManager moldManager, string json,
			MoldOffset value, List<MoldOffset> values)
		{
			// Remove before we parse, we don't want infinite loops
			values.Remove(value);

			// Check to see if this molds depends on other molds
			ParseDependencies(moldManager, json, value, values);

			// Make sure we have some valid text
			if (value.length <= 2)
				return;

			// Get the JsonData from a substring position and length
			SubStringReader textReader = new SubStringReader(json, value.position, value.length);
			// The reader only covers the object's range, so the JSON parser never reads past the
			// closing brace.
			JsonData jsonData = JsonUtils.ConvertToJsonDataReader(textReader);
			if (jsonData == null)
				return;

			// Create a mold based on the object name
			JsonGameMold mold = moldManager.CreateMold(value.name);
			if (mold == null)
				return;

			// SetMold runs before ParseObject, so it applies to the mold before its properties are
			// filled.
			mold.SetMold();

			// Parse the JSON data
			JsonParserUtils.ParseObject(moldManager, mold, jsonData);

			// Add the mold to the manager
			moldManager.Add(mold);

			// Check to see if we have any subtypes
			JsonData jsonSubtypes = jsonData.Get(subtypesIdentifier);
			// Subtypes are cloned from the named mold, so it has to be added to the manager before
			// they are parsed.
			if (jsonSubtypes != null)
				ParseSubtypes(moldManager, value.name, jsonSubtypes);
		}

		/// <summary>
		/// Dependencies missing from the remaining list are skipped, either because they were
		/// already parsed or because the document does not contain them.
		/// </summary>
		private void ParseDependencies(MoldManager moldManager, string json,
			MoldOffset value, List<MoldOffset> values)
		{
			// Check to see if this schema has any dependencies
			JsonSchema schema = moldManager.GetSchema();
			if (schema == null)
				return;

			List<string> dependencies = schema.GetDependencies(value.name);
			if (dependencies != null)
			{
				for (int i = 0, imax = dependencies.Count; i < imax; i++)
				{
					string dependency = dependencies[i];
					// Check to see if the value has a JsonSchema dependency
					MoldOffset dependencyValue = GetDependencyMold(values, dependency);
					// Validate the Mold against the schema
					if (dependencyValue != null)
					{
						// Recursion ends because each call first removes its own offset, so a
						// cycle between two molds cannot loop.
						ParseJsonObject(moldManager, json, dependencyValue, values);
					}
				}
			}
		}

		private void ParseSubtypes(MoldManager moldManager, string moldName, JsonData jsonSubtypes)
		{
			foreach (string subtypeName in jsonSubtypes.Keys)
			{
				JsonData jsonSubtype = jsonSubtypes[subtypeName];
				// Empty objects and non-object values are skipped, so no subtype is cloned for
				// them.
				if (jsonSubtype != null && jsonSubtype.IsObject && jsonSubtype.Count > 0)
				{
					JsonGameMold subtypeMold = moldManager.CloneMold(moldName, subtypeName);
					if (subtypeMold != null)
					{
						subtypeMold.subtype = subtypeName;
						subtypeMold.SetMold();
						
						JsonParserUtils.ParseObject(moldManager, subtypeMold, jsonSubtype);

						moldManager.Add(subtypeMold);
					}
				}
			}
		}

		/// <summary>
		/// This is a light scan for quotes and braces: a property name holding an escaped quote, or
		/// a value that is not an object, ends the scan and drops every later property.
		/// </summary>
		private List<MoldOffset> GetObjectPropertyExperimental(string json, int start)
		{
			int position = json.IndexOf('{', start);
			int maxPosition = json.IndexOf('}', start);
			// Only checks that a '{' and a '}' exist somewhere after start, not that they pair up.
			if (position < 0 || maxPosition < 0)
				throw new LitJson.JsonException("Invalid document");

			List<MoldOffset> offsets = null;
			// Start find values after the position of the starting '{'
			int propertyStartPosition = json.IndexOf('"', position);
			// Find all the values $"" based positions
			while (propertyStartPosition >= 0)
			{
				// Now find the end position
				int propertyEndPosition = json.IndexOf('"', propertyStartPosition + 1);
				if (propertyEndPosition <= propertyStartPosition)
					break;
				string propertyName = json.Substring(propertyStartPosition + 1,
					propertyEndPosition - propertyStartPosition - 1);
				// Find the ':' and set positions again
				int nextPositionEscaped, nextPosition;
				char nextChar;
				FindNextCharacter(json, propertyEndPosition + 1, out nextPositionEscaped,
					out nextChar);
				if (nextChar != ':')
					break;
				// Find the next '{' character of the next value and set positions again
				FindNextCharacter(json, nextPositionEscaped + 1, out nextPositionEscaped,
					out nextChar);
				if (nextChar != '{')
					break;
				if (!FindEndObject(json, nextPositionEscaped + 1, out nextPosition))
					break;

				// At this point we know we have a well formed object, so add it to the list of
				// offsets that we can later parse individually
				if (offsets == null)
					offsets = new List<MoldOffset>();

				// The length includes both braces, so "{}" has length 2, which ParseJsonObject
				// treats as empty.
				offsets.Add(new MoldOffset(propertyName, nextPositionEscaped,
					nextPosition - nextPositionEscaped + 1));

				// And look through the rest of the file again, if '"' cannot be found then we
				// are finished
				propertyStartPosition = json.IndexOf('"', nextPosition + 1);
			}
			if (offsets == null)
				return null;
			return offsets;
		}

		/// <summary>
		/// Counts opening characters until the depth reaches zero, starting at depth 1 for the
		/// bracket just before start. Brackets inside string values are counted as well.
		/// </summary>
		private bool FindEndOfExperimental(string json, int start, char startChar,
			char endChar, out int position)
		{
			int childOpen = 1;
			int maxPosition = start;
			int startPosition = -1;
			int endPosition = json.IndexOf(endChar, maxPosition);

			while (endPosition != -1)
			{
				startPosition = json.IndexOf(startChar, maxPosition);
				while (startPosition != -1)
				{
					if (startPosition > endPosition)
						break;
					// Every opening character before the current closing one adds one level, e.g.
					// "a{b}}" from start gives depth 2 and ends at the second '}'.
					childOpen++;
					startPosition = json.IndexOf(startChar, startPosition + 1);
				}
				
				// Decrement for the closure of each bracket
				childOpen--;
				if (childOpen == 0)
				{
					position = endPosition;
					return true;
				}

				// We had a '{' as the first bracket so skip past it, if it is first next run
				// will result in 0
				maxPosition = endPosition + 1;
				// The next search for opening characters starts after this closing one, so no
				// opening character is counted twice.
				endPosition = json.IndexOf(endChar, maxPosition);
			}
			// If no end position was found, open and close Bracket children were not balanced
			position = -1;
			return false;
		}

		protected override bool FindEndArray(string json, int start, out int position)
		{
			return FindEndOfExperimental(json, start, '[', ']', out position);
		}

		protected override bool FindEndObject(string json, int start, out int position)
		{
			return FindEndOfExperimental(json, start, '{', '}', out position);
		}
	}

	public class SchemaComplexityComparer : IComparer<MoldOffset>
	{
		private readonly JsonSchema schema;
		private readonly bool reverse;
		private int[] documentComplexity;

		public SchemaComplexityComparer(JsonSchema schema, bool reverse)
		{
			this.schema = schema;
			this.reverse = reverse;
			if (schema == null)
				throw new System.ArgumentNullException("Schema cannot be null");
		}

		/// <summary>
		/// With reverse set to false, lower complexity sorts first.
		/// </summary>
		public int Compare(MoldOffset x, MoldOffset y)
		{
			if (reverse)
				return GetComplexity(y.name).CompareTo(GetComplexity(x.name));
			return GetComplexity(x.name).CompareTo(GetComplexity(y.name));
		}

		/// <summary>
		/// The complexity array is read from the schema on first use and kept. Its indices line up
		/// with GetDocuments().
		/// </summary>
		private int GetComplexity(string documentName)
		{
			if (documentComplexity == null)
				documentComplexity = schema.GetComplexity();

			JsonDocument[] documents = schema.Documents;
			for (int i = 0, imax = documents.Length; i < imax; i++)
			{
				if (documents[i].name.Equals(documentName))
					return documentComplexity[i];
			}
			// We did not find a document of that name probably because it is an endpoint
			return int.MaxValue;
		}
	}
}
