/*
 * Holds only a category name, which is parsed from the name key and returned by GetName for
 * INameable callers. DoClone copies it into a new instance.
 */
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class ResearchCategoryMold : JsonGameMold, INameable
    {
        public string name;
        public ResearchCategoryMold() : base("research_category") { }

        public override JsonGameMold CloneNew()
        {
            return new ResearchCategoryMold();
        }

        protected override object DoClone()
        {
            return new ResearchCategoryMold
            {
                name = name
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "name":
                    name = (string) value;
                    break;
            }
        }

        /// <summary>
        /// Returns null if the JSON had no name key.
        /// </summary>
        public string GetName()
        {
            return name;
        }
    }
}
