/*
 * Describes a named JSON document as an array of keyed constraint sets and answers queries over
 * it: whether any constraint is a DocumentConstraint, lookup of a set by key, and the dependency
 * names gathered from all constraints. Every query treats a null array as empty.
 */
using System.Collections.Generic;

using LitJson;

using LibJsonSchema;
using LibJsonSchema.Constraints;

namespace BelsaNex.Schema {
    public class JsonDocument {
        public string name;
        /// <summary>
        /// Left null by the single-argument constructor.
        /// </summary>
        public JsonConstraintSet[] constraints;

        public JsonDocument(string name) {
            this.name = name;
        }
        public JsonDocument(string name, JsonConstraintSet[] constraints) {
            this.name = name;
            this.constraints = constraints;
        }

        public bool ContainsAnyDocument() {
            if (constraints == null) {
                return false;
            }
            for (int i = 0; i < constraints.Length; i++) {
                if (constraints[i].constraint is DocumentConstraint) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Linear scan; the first set whose key equals name wins, so later duplicates are never
        /// returned.
        /// </summary>
        public JsonConstraintSet GetConstraintSet(string name) {
            if (constraints == null) {
                return null;
            }
            for (int i = 0; i < constraints.Length; i++) {
                JsonConstraintSet set = constraints[i];
                if (set.key.Equals(name)) {
                    return set;
                }
            }
            return null;
        }

        /// <summary>
        /// Every constraint appends into one shared list; an empty result comes back as null, not
        /// an empty list.
        /// </summary>
        public List<string> GetDependencies() {
            if (constraints == null) {
                return null;
            }
            List<string> dependencies = new List<string>();
            for (int i = 0; i < constraints.Length; i++) {
                constraints[i].constraint.GetDependencies(dependencies);
            }
            if (dependencies.Count > 0) {
                return dependencies;
            }
            return null;
        }
    }
}
