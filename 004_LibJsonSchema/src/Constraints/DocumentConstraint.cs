/*
 * Constraint that names another schema document as a property's type, parsed from a spec such as
 * ["doc", "User"]. It reports that name as a dependency, which JsonSchema uses to score and rank
 * documents.
 */
using System.Collections.Generic;

namespace LibJsonSchema.Constraints
{
    public class DocumentConstraint : JsonConstraint
    {
        public string documentType;
    
        public DocumentConstraint(string type, string documentType, bool allowNull, JsonConstraintDataType dataType) : base(type, allowNull, dataType)
        {
            this.documentType = documentType;
        }

        public override string ToString()
        {
            return documentType;
        }

        public override void GetDependencies(List<string> dependencies)
        {
            // Each name is listed once, so several references to the same document count once.
            if (!dependencies.Contains(documentType)) 
            {
                dependencies.Add(documentType);
            }
        }

        public override bool Compare(JsonConstraint other)
        {
            if (!base.Compare(other)) { return false; }

            DocumentConstraint doc = (DocumentConstraint)other;
            // Document names compare ignoring case here, while the base comparison of the type
            // string is exact.
            return documentType.Equals(doc.documentType, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
