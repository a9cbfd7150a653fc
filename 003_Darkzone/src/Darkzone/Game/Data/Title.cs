/*
 * A named title carrying a list of stats, plus the id it was granted by and the granted time, read
 * from a TitleMold. GetStat finds a stat by subtype in the title's own list, and GetName returns
 * Name.
 */
namespace Darkzone.Game.Data
{
    using Darkzone.Game.Data.Json;
    using BelsaNex.ClientUnity.Data;
    using BelsaNex.ClientUnity.Data.Interfaces;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class Title : GameData, IStatContainer, INameable
    {
        public List<Stat> stats;

        public Title(string type, string subtype) : base(type, subtype)
        {
            this.stats = new List<Stat>();
        }

        public Title(TitleMold mold) : this(mold.type, mold.subtype)
        {
            this.Name = mold.name;
            this.GrantedBy = mold.granted_by;
            this.GrantedTime = mold.granted_ts;
            GameData.CopyArrayToList<StatMold, Stat>(mold.stats, this.stats);
        }

        public Stat GetStat(string subtype) => 
            this.stats.Get<Stat>(subtype);

        public string GetName() => 
            this.Name;

        public string Name { get; set; }

        /// <summary>
        /// GrantedBy comes from the mold's granted_by field, and GrantedTime from granted_ts.
        /// </summary>
        public long GrantedBy { get; set; }

        public long GrantedTime { get; set; }
    }
}
