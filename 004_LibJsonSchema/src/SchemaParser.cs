/*
 * Builds a JsonSchema from a schema file. ParseSchema feeds LitJson tokens into the BaseParser
 * machinery, which calls Parse(JsonObjectCache) when the root object closes. Each top-level
 * property whose value is an object becomes a JsonDocument named by its key. Each token-valued
 * property of a document becomes a JsonConstraintSet through JsonConstraint.GetConstraint. For
 * example { "Item": { "name": ["str", 1, 32], "owner": ["doc", "User"] } } gives one document with
 * two constraints.
 */
using System.Collections.Generic;
using LitJson;
using BelsaNex.ClientFramework.Utils;
using LibJsonSchema.Cache;
using LibJsonSchema.Constraints;

namespace LibJsonSchema
{
    public class SchemaParser : BaseParser
    {
        public JsonSchema Schema { get; set; }
        private List<JsonDocument> documents;

        public SchemaParser()
        {
        }

        public override void Parse(JsonObjectCache rootObject)
        {
            // documents is reset to null after each root, so it is recreated here; another root
            // object would build a new Schema that replaces this one.
            if (documents == null) { documents = new List<JsonDocument>(); }

            ParseDocuments(rootObject);

            if (documents != null)
            {
                Schema = new JsonSchema(documents.ToArray());
                documents = null;
            }
        }

        private void ParseDocuments(JsonObjectCache cachedObject)
        {
            List<IKeyValue> keys = cachedObject.GetKeyValues();
            if (keys == null) { return; }

            for (int n = keys.Count, i = 0; i < n; i++)
            {
                IKeyValue keyValue = keys[i];
                string docName = keyValue.GetKey();
                // Top-level entries whose value is not an object are skipped and produce no
                // document.
                JsonObjectCache documentObject = keyValue.GetValue() as JsonObjectCache;
                if (documentObject != null)
                {
                    JsonDocument document = new JsonDocument(docName);
                    documents.Add(document);
                    ParseDocument(document, documentObject);
                }
            }
        }

        private void ParseDocument(JsonDocument document, JsonObjectCache obj)
        {
            List<IKeyValue> keys = obj.GetKeyValues();
            List<JsonConstraintSet> constraintSets = new List<JsonConstraintSet>();

            for (int n = keys.Count, i = 0; i < n; ++i)
            {
                // Only token-valued properties become constraints; nested objects inside a
                // document are skipped.
                JsonKeyValueCache keyValue = keys[i] as JsonKeyValueCache;
                if (keyValue != null)
                {
                    JsonConstraintSet constraint = GetConstraint(keyValue);
                    // Properties whose spec fails to parse are dropped without notice, so the
                    // document keeps only constraints that parsed.
                    if (constraint != null)
                    {
                        constraintSets.Add(constraint);
                    }
                }
            }

            document.constraints = constraintSets.ToArray();
        }

        private JsonConstraintSet GetConstraint(JsonKeyValueCache keyValue)
        {
            string key = keyValue.key;
            // GetConstraint consumes the cached token list, leaving it altered.
            JsonConstraint constraint = JsonConstraint.GetConstraint(keyValue.value.GetTokenList());

            if (constraint == null)
            {
                return null;
            }

            return new JsonConstraintSet(key, constraint);
        }

        public static JsonSchema ParseSchema(string path)
        {
            string jsonSchema = FileUtils.ReadTextFile(path);

            // A null file read ends with null before any parsing.
            if (jsonSchema == null)
            {
                return null;
            }

            JsonReader reader = null;
            JsonSchema jsonDoc = null;

            try
            {
                reader = new JsonReader(jsonSchema);
                var parser = new SchemaParser();
                // Every token goes to the parser; Schema is set only when the root object closes,
                // so if that never happens the result is null.
                while (reader.Read())
                {
                    parser.Parse(reader.Token, reader.Value);
                }

                jsonDoc = parser.Schema;
            }
            catch (JsonException e)
            {
                System.Console.Error.WriteLine(e.ToString());
            }
            finally
            {
                // The reader is closed on every path, including after a parse error.
                if (reader != null) reader.Close();
            }
            return jsonDoc;
        }
    }
}
