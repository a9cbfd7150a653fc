/*
 * One group of newly found dependency names in JsonSchema's dependency walk; the list is created
 * on the first add.
 */
using System.Collections.Generic;

namespace LibJsonSchema
{
    public class JsonDocumentDependency
    {
        public List<string> dependencies;

        public void AddDependency(string dependency)
        {
            if (dependencies == null)
            {
                dependencies = new List<string>();
            }
            dependencies.Add(dependency);
        }
    }
}
