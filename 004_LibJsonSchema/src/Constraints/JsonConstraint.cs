/*
 * Parses one property's type spec from its cached token list into a constraint object, and is
 * itself the constraint for plain types. A spec is a JSON array holding a type string, optional
 * arguments and an optional trailing ALLOW_NULL. GetConstraint strips the brackets, reads the
 * type, checks the tail for ALLOW_NULL, then picks a subclass by the type word with any prefix
 * marker removed. The reading helpers remove tokens from the caller's list, so the list is left
 * changed after parsing.
 */
using System;
using System.Collections.Generic;
using LibJsonSchema.Cache;

namespace LibJsonSchema.Constraints
{
    public class JsonConstraint 
    {
        /// <summary>
        /// The type words and ALLOW_NULL match ignoring case; a prefix character counts only as the
        /// first character of the type string.
        /// </summary>
        public static readonly string AllowNullString = "ALLOW_NULL";
        public static readonly char DynamicDataCharacter = '+';
        public static readonly char CachedDataCharacter = '#';
        public static readonly char SecretDataCharacter = '?';
        public static readonly string ArrayTypeString = "array";
        public static readonly string DocumentTypeString = "doc";
        public static readonly string StringTypeString = "str";
        public static readonly string CounterTypeString = "counter";

        /// <summary>
        /// Type string as written, prefix included, e.g. "+doc"; ToString strips the prefix.
        /// </summary>
        public string type;
        public bool allowNull;
        public JsonConstraintDataType dataType;

        public JsonConstraint(string type, bool allowNull, JsonConstraintDataType dataType)
        {
            this.type = type;
            this.allowNull = allowNull;
            this.dataType = dataType;
        }

        public virtual void GetDependencies(List<string> dependencies)
        {
        }

        /// <summary>
        /// Returns null when the spec is malformed: not a bracketed array of at least three tokens,
        /// no leading type string, or missing required arguments. Example: ["?str", 1, 32,
        /// "ALLOW_NULL"] gives a Secret StringConstraint with min 1, max 32 and allowNull true.
        /// </summary>
        public static JsonConstraint GetConstraint(List<JsonTokenCache> tokens)
        {
            if(!RemoveArrayTokens(tokens))
            {
                return null;
            }

            string type = GetString(tokens);

            if (type == null)
            {
                return null;
            }
            
            // ALLOW_NULL is checked before the arguments are read, so it is not taken as an
            // argument; in [type, "ALLOW_NULL"] it is removed and the spec becomes plain.
            bool allowNull = IsAllowNull(tokens);

            JsonConstraintDataType dataType = JsonConstraintDataType.Default;

            // A leading '+', '#' or '?' marks the constraint as dynamic, cached or secret data; it is skipped when matching the type name.
            if (type.Length > 0)
            {
                char typeFirstCharacter = type[0];
                if (typeFirstCharacter == DynamicDataCharacter)
                {
                    dataType = JsonConstraintDataType.Dynamic;
                }
                else if (typeFirstCharacter == CachedDataCharacter)
                {
                    dataType = JsonConstraintDataType.Cached;
                }
                else if (typeFirstCharacter == SecretDataCharacter)
                {
                    dataType = JsonConstraintDataType.Secret;
                }
            }

            // With no arguments left, the spec is plain whatever its type word, so ["str"] yields
            // a JsonConstraint, not a StringConstraint.
            if (tokens.Count == 0) { return new JsonConstraint(type, allowNull, dataType); }

            // Only one prefix character is removed: "+array" matches array, "++array" does not.
            string typeName = dataType != JsonConstraintDataType.Default ? type.Substring(1) : type;

            if (typeName.Equals(ArrayTypeString, System.StringComparison.OrdinalIgnoreCase))
            {
                // The element spec must itself be a bracketed array, as in ["array", ["doc",
                // "User"]]; the recursive call consumes it.
                JsonConstraint arrayType = GetConstraint(tokens);
                if (arrayType == null)
                {
                    return null;
                }
                return new ArrayConstraint(type, arrayType, allowNull, dataType);
            }
            else if (typeName.Equals(DocumentTypeString, System.StringComparison.OrdinalIgnoreCase))
            {
                string documentType = GetString(tokens);
                
                if (documentType == null)
                {
                    return null;
                }
                return new DocumentConstraint(type, documentType, allowNull, dataType);
            }
            else if (typeName.Equals(StringTypeString, System.StringComparison.OrdinalIgnoreCase))
            {
                // GetInt returns -1 for a missing or non-integer token, so both bounds are
                // required: ["str", 5] fails because max becomes -1.
                int min = GetInt(tokens);
                int max = GetInt(tokens);

                if (min < 0 || max < 0)
                {
                    return null;
                }

                return new StringConstraint(type, min, max, allowNull, dataType);
            }
            else if(typeName.Equals(CounterTypeString, System.StringComparison.OrdinalIgnoreCase))
            {
                // Counter specs need a string name after the type, as in ["counter", "orders"].
                string uniqueName = GetString(tokens);

                if (uniqueName == null)
                {
                    return null;
                }
                return new UidConstraints(type, uniqueName, allowNull, dataType);
            }
            else
            {
                // Unknown type words become plain constraints, and any argument tokens left over
                // are ignored.
                return new JsonConstraint(type, allowNull, dataType);
            }
        }

        /// <summary>
        /// Needs at least ArrayStart, one token and ArrayEnd; on success it removes that outer pair
        /// from the caller's list.
        /// </summary>
        private static bool RemoveArrayTokens(List<JsonTokenCache> tokens)
        {
            if (tokens == null) { return false; }
            if (tokens.Count < 3) { return false; }
            
            JsonTokenCache start = tokens[0];
            JsonTokenCache end = tokens[tokens.Count - 1];

            if (start.token != LitJson.JsonToken.ArrayStart) { return false; }
            if (end.token != LitJson.JsonToken.ArrayEnd) { return false; }

            tokens.RemoveAt(0);
            tokens.RemoveAt(tokens.Count - 1);

            return true;
        }

        /// <summary>
        /// Strips one leading '+', '#' or '?'; an empty name is returned unchanged.
        /// </summary>
        public static string GetEscapedType(string typeName)
        {
            if (typeName.Length > 0)
            {
                if (typeName[0] == DynamicDataCharacter || typeName[0] == CachedDataCharacter || typeName[0] == SecretDataCharacter)
                {
                    return typeName.Substring(1);
                }
            }
            return typeName;
        }

        /// <summary>
        /// Consumes the front token only when it is an Int; otherwise the list stays as it is and
        /// -1 signals failure.
        /// </summary>
        private static int GetInt(List<JsonTokenCache> tokens)
        {
            if (tokens.Count == 0) { return -1; }

            JsonTokenCache cachedToken = tokens[0];
            if (cachedToken.token != LitJson.JsonToken.Int) { return -1; }

            tokens.RemoveAt (0);
            return (int)cachedToken.value;
        }

        /// <summary>
        /// Consumes the front token only when it is a String; otherwise it returns null and leaves
        /// the list as it is.
        /// </summary>
        private static string GetString(List<JsonTokenCache> tokens)
        {
            if (tokens.Count == 0) { return null; }

            JsonTokenCache cachedToken = tokens[0];
            if (cachedToken.token != LitJson.JsonToken.String) { return null; }

            tokens.RemoveAt(0);
            return (string)cachedToken.value; 
        }

        private static bool IsAllowNull(List<JsonTokenCache> tokens)
        {
            if (tokens.Count == 0) { return false; }
            
            // Looks at the last token, since ALLOW_NULL follows all arguments.
            JsonTokenCache cachedToken = tokens[tokens.Count - 1];
            if (cachedToken.token != LitJson.JsonToken.String) { return false; }

            // We need to pop the ALLOW_NULL from the back of the list to prevent parsing issues.
            string val = (string)cachedToken.value;
            bool allowNull = val != null && val.Equals(AllowNullString, StringComparison.OrdinalIgnoreCase);
            if(allowNull)
            {
                tokens.RemoveAt(tokens.Count - 1);
            }
            return allowNull;
        }

        public override string ToString()
        {
            return GetEscapedType(type);
        }

        /// <summary>
        /// Equal only for the same runtime type, the exact same type string (case and prefix
        /// included) and the same data type. allowNull is not compared, and subclasses check their
        /// own fields after this.
        /// </summary>
        public virtual bool Compare(JsonConstraint other)
        {
            if (other == null) { return false; }
            if (this == other) { return true; }

            JsonConstraint cons = other;
            if (cons == null || !cons.GetType ().Equals (GetType ())) 
            {
                return false;
            }

            return type.Equals(cons.type) && dataType == other.dataType;
        }
    }
}
