/*
 * Orders documents, or name/JSON pairs by their name, by the schema's dependency complexity. The
 * order is lowest first, or highest first when reverse is set. Scores are computed once on the
 * first comparison and cached for the comparer's lifetime.
 */
using System;
using System.Collections.Generic;
using LibJsonSchema.Cache;

namespace LibJsonSchema
{
    public class JsonSchemaComplexityComparer : IComparer<JsonPropertyKeyValue>, IComparer<JsonDocument>
    {
        private readonly JsonSchema schema;
        private readonly bool reverse;
        /// <summary>
        /// Filled lazily from schema.GetComplexity(); its indexes match schema.Documents.
        /// </summary>
        private int[] documentComplexity;

        public JsonSchemaComplexityComparer(JsonSchema schema, bool reverse)
        {
            this.schema = schema;
            this.reverse = reverse;

            if (schema == null)
            {
                throw new ArgumentNullException("Schema cannot be null");
            }
        }

        public int Compare(JsonDocument x, JsonDocument y)
        {
            // Reverse swaps the operands instead of negating the result.
            if (reverse)
            {
                return GetComplexity(y.name).CompareTo(GetComplexity(x.name));
            }
            else
            {
                return GetComplexity(x.name).CompareTo(GetComplexity(y.name));
            }
        }

        public int Compare(JsonPropertyKeyValue x, JsonPropertyKeyValue y)
        {
            if (reverse)
            {
                return GetComplexity(y.name).CompareTo(GetComplexity(x.name));
            }
            else
            {
                return GetComplexity(x.name).CompareTo(GetComplexity(y.name));
            }
        }

        /// <summary>
        /// A name with no document scores int.MaxValue, so it sorts after every document in normal
        /// order and before them in reverse.
        /// </summary>
        private int GetComplexity(string documentName)
        {
            if(documentComplexity == null)
            {
                documentComplexity = schema.GetComplexity();
            }

            for (int i = 0; i < schema.Documents.Length; i++)
            {
                if (schema.Documents[i].name.Equals(documentName))
                {
                    return documentComplexity[i];
                }
            }

            return int.MaxValue;
        }
    }
}
