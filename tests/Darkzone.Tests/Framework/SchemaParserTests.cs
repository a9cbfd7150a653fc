/*
 * Tests the JSON schema library. Parse writes the text to a temporary file for ParseSchema and
 * deletes it afterwards even if parsing throws. The first test checks several things: documents
 * keep file order, a top-level number such as version is not a document, a string constraint keeps
 * its length bounds, ALLOW_NULL sets allowNull, and a constraint with a non-numeric bound is
 * dropped. A truncated file or a missing path yields null. TreeParser keeps the root cache that a
 * token-by-token parse builds, so the last test can see how an array of objects is stored.
 */
using System.Collections.Generic;
using System.IO;
using LibJsonSchema;
using LibJsonSchema.Cache;
using LibJsonSchema.Constraints;
using LitJson;
using Xunit;

namespace Darkzone.Tests.Framework
{
	public class SchemaParserTests
	{
		private static JsonSchema Parse(string text)
		{
			string path = Path.GetTempFileName();
			try
			{
				File.WriteAllText(path, text);
				return SchemaParser.ParseSchema(path);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void ASchemaIsParsedIntoDocumentsAndAMalformedOneIsRefused()
		{
			JsonSchema schema = Parse("{\"player\":{\"name\":[\"str\",3,16],\"city\":[\"doc\",\"city\",\"ALLOW_NULL\"],\"bad\":[\"str\",\"x\"]},"
				+ "\"city\":{\"tiles\":[\"array\",[\"doc\",\"tile\"]]},\"tile\":{\"x\":[\"int\"]},\"version\":3}");

			Assert.Equal(new[] { "player", "city", "tile" }, System.Array.ConvertAll(schema.Documents, d => d.name));
			StringConstraint name = (StringConstraint)schema.GetDocument("player").GetConstraintSet("name").constraint;
			Assert.Equal(3, name.minLength);
			Assert.Equal(16, name.maxLength);
			Assert.True(schema.GetDocument("player").GetConstraintSet("city").constraint.allowNull);
			Assert.Null(schema.GetDocument("player").GetConstraintSet("bad"));
			// Complexity follows document order. Player reaches city and, through it, tile, so it
			// counts 2; city counts 1 and tile 0.
			Assert.Equal(new[] { 2, 1, 0 }, schema.GetComplexity());

			Assert.Null(Parse("{\"player\":{\"name\":[\"str\",3,16]"));
			Assert.Null(SchemaParser.ParseSchema(Path.Combine(Path.GetTempPath(), "no-such-schema.json")));
		}

		[Fact]
		public void ADependencyOnADocumentThatTheSchemaLacksStillCounts()
		{
			// Player is the only document here, yet its reference to the absent city still gives
			// it a complexity of 1.
			JsonSchema schema = Parse("{\"player\":{\"city\":[\"doc\",\"city\"]}}");

			Assert.Equal(new[] { 1 }, schema.GetComplexity());
		}

		private class TreeParser : BaseParser
		{
			public JsonObjectCache Root;

			public override void Parse(JsonObjectCache rootObject)
			{
				Root = rootObject;
			}
		}

		[Fact]
		public void APropertyWhoseValueIsAnArrayOfTwoObjectsKeepsBothUnderItsName()
		{
			TreeParser parser = new TreeParser();
			JsonReader reader = new JsonReader("{\"ranks\":[{\"a\":1},{\"b\":2}],\"c\":3}");
			// Every token the reader yields is handed to the parser with its value, one at a time.
			while (reader.Read())
				parser.Parse(reader.Token, reader.Value);

			List<IKeyValue> entries = parser.Root.GetKeyValues();
			// The array yields three entries under ranks, one for its brackets and one for each
			// object, and c follows them.
			Assert.Equal(new[] { "ranks", "ranks", "ranks", "c" }, entries.ConvertAll(e => e.GetKey()));
			// the array's brackets stay under its name; the second object's value holds its own token only
			Assert.Equal(new[] { JsonToken.ArrayStart, JsonToken.ArrayEnd }, ((JsonValueCache)entries[0].GetValue()).GetTokenList().ConvertAll(t => t.token));
			JsonObjectCache second = (JsonObjectCache)entries[2].GetValue();
			Assert.Single(((JsonValueCache)second.GetKeyValues()[0].GetValue()).GetTokenList());
		}
	}
}
