/*
 * Holds the parsed documents and answers lookups by name, plus a complexity score for each
 * document. The score comes from a recursive walk of document references. MapDependencies adds one
 * JsonDocumentDependency group for each visited document that names at least one name not yet
 * seen, then walks into those documents. The number of groups is the score. A name enters the
 * chain once, so cyclic or repeated references end the walk.
 */
using System.Collections.Generic;

namespace LibJsonSchema
{
    public class JsonSchema
    {
        private JsonDocument[] documents;
        public JsonDocument[] Documents { get { return documents; } }

        public JsonSchema(JsonDocument[] documents)
        {
            this.documents = documents;
        }

        /// <summary>
        /// Linear search on exact, case-sensitive names; a null or unknown name gives null, and
        /// among duplicate names the first wins.
        /// </summary>
        public JsonDocument GetDocument(string name)
        {
            if (name == null) { return null; }

            for (int i = 0; i < documents.Length; i++)
            {
                JsonDocument doc = documents[i];
                if (name.Equals(doc.name))
                {
                    return doc;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null when no document has that name.
        /// </summary>
        public List<string> GetDependencies(string documentName)
        {
            for (int i = 0; i < documents.Length; i++)
            {
                JsonDocument doc = documents[i];
                if (doc.name.Equals(documentName))
                {
                    return doc.GetDependencies();
                }
            }
            return null;
        }

        /// <summary>
        /// Scores line up with Documents by index; one list is reused and cleared for each
        /// document.
        /// </summary>
        public int[] GetComplexity()
        {
            List<JsonDocumentDependency> reusableList = new List<JsonDocumentDependency>();
            int[] complexities = new int[documents.Length];

            for (int i = 0; i < documents.Length; i++)
            {
                JsonDocument document = documents[i];
                complexities[i] = GetDependencyComplexity(reusableList, this, document);
            }

            return complexities;
        }

        public static int GetDependencyComplexity(List<JsonDocumentDependency> reusableList, JsonSchema schema, JsonDocument document)
        {
            // Clearing first makes the count cover only this document's walk.
            reusableList.Clear();
            MapDependencies(reusableList, schema, document);
            return reusableList.Count;
        }

        /// <summary>
        /// Example: if A refers to B, B to C and C to nothing, the groups are {B} and {C}, score 2.
        /// If A refers to B and C and B refers to C, the single group {B, C} gives score 1.
        /// </summary>
        private static void MapDependencies(List<JsonDocumentDependency> dependencyChain, JsonSchema schema, JsonDocument document)
        {
            List<string> deps = document.GetDependencies();

            if (deps == null) { return; }

            JsonDocumentDependency dependency = null;

            for (int i = 0; i < deps.Count; i++)
            {
                string doc = deps[i];
                // Self-references and names already in any group are skipped, which ends cycles:
                // if A and B refer to each other, the walk from A gives groups {B} and {A} and
                // then stops.
                if (doc.Equals(document.name)) { continue; }
                if (IsAddedToDependencyChain(dependencyChain, doc)) { continue; }

                // The group is created lazily and once per call, so a document that names nothing
                // new adds nothing to the score.
                if (dependency == null)
                {
                    dependency = new JsonDocumentDependency();
                    dependencyChain.Add(dependency);
                }

                dependency.AddDependency(doc);
            }

            if (dependency != null && dependency.dependencies != null)
            {
                for (int i = 0; i < dependency.dependencies.Count; i++)
                {
                    string doc = dependency.dependencies[i];
                    JsonDocument dependencyDocument = schema.GetDocument(doc);
                    // Names with no matching document stay in the group and still count, but are
                    // not walked.
                    if (dependencyDocument == null) { continue; }
                    MapDependencies(dependencyChain, schema, dependencyDocument);
                }
            }
        }

        /// <summary>
        /// True when any group already holds the name.
        /// </summary>
        private static bool IsAddedToDependencyChain(List<JsonDocumentDependency> dependencyChain, string dependency)
        {
            for (int i = 0; i < dependencyChain.Count; i++)
            {
                JsonDocumentDependency d = dependencyChain[i];
                if (d.dependencies != null && d.dependencies.Contains(dependency))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// List-based lookup by exact name; returns null when the name is absent.
        /// </summary>
        private static JsonDocument GetDocument(List<JsonDocument> documents, string name)
        {
            for (int i = 0; i < documents.Count; i++)
            {
                JsonDocument doc = documents[i];
                if (doc.name.Equals(name))
                {
                    return doc;
                }
            }
            return null;
        }
    }
}
