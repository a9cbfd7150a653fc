/*
 * Holds a race's name and its npc_only flag, set from the matching JSON keys in OnParseKey.
 * DoClone copies both fields, and GetName returns name for INameable callers.
 */
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class RaceMold : JsonGameMold, INameable
    {
        public string name;
        public bool npc_only;

        public RaceMold() : base("race") { }

        public override JsonGameMold CloneNew()
        {
            return new RaceMold();
        }

        protected override object DoClone()
        {
            return new RaceMold
            {
                name = name,
                npc_only = npc_only
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "name":
                    name = (string) value;
                    return;
                
                case "npc_only":
                    // This is a direct bool cast, so the JSON value has to be a boolean for it to
                    // succeed.
                    npc_only = (bool) value;
                    return;
            }
        }

        public string GetName()
        {
            return name;
        }
    }
}
