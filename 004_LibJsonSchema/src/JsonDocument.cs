using System.Collections.Generic;
using LibJsonSchema.Constraints;

namespace LibJsonSchema {
  /// <summary>
  /// Represents a document composed of keyed constraint sets.
  /// </summary>
  public class JsonDocument {
    public string name;
    public JsonConstraintSet[] constraints;

    /// <summary>
    /// Leaves constraints null; every query below treats that as an empty document.
    /// </summary>
    public JsonDocument(string name) {
      this.name = name;
    }

    public JsonDocument(string name, JsonConstraintSet[] constraints) {
      this.name = name;
      this.constraints = constraints;
    }

    /// <summary>
    /// Returns true if any of the constraint sets within the document
    /// are document constraints, false otherwise.
    /// </summary>
    public bool ContainsAnyDocument() {
      if (constraints == null) {
        return false;
      }

      for (int i = 0; i < constraints.Length; ++i) {
        if (constraints[i].constraint is DocumentConstraint) {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Gets a constraint set with the specified name
    /// </summary>
    /// <param name="name">Name of the constraint to retrieve.</param>
    public JsonConstraintSet GetConstraintSet(string name) {
      if (constraints == null) {
        return null;
      }

      for (int i = 0; i < constraints.Length; ++i) {
        var currentConstraint = constraints[i];
        // The comparison is ordinal and case-sensitive; when keys repeat, the first set wins, and
        // a null name matches nothing.
        if (currentConstraint.key.Equals(name)) {
          return currentConstraint;
        }
      }

      return null;
    }

    /// <summary>
    /// Returns a list of all document dependencies in this
    /// document. If there are no dependencies then returns
    /// null.
    /// </summary>
    public List<string> GetDependencies() {
      if (constraints == null) {
        return null;
      }

      List<string> dependencies = new List<string>();
      for (int i = 0; i < constraints.Length; ++i) {
        // Every set fills one shared list.
        constraints[i].constraint.GetDependencies(dependencies);
      }
      // An empty result is reported as null rather than an empty list, so callers must check for
      // null before iterating.
      return dependencies.Count > 0 ? dependencies : null;
    }
  }
}
