/*
 * Groups a list of heroes with a map position (X, Y) and one player's uid, name and icon. It is
 * built either from a CapturedHeroesMold or through Create, which fills in the position and player
 * data and leaves the hero list empty. Power is the combined power of the held heroes. GetHero
 * hands back only the first hero in the list.
 */
namespace Darkzone.Game.Data
{
    using Darkzone.Game.Data.Json;
    using BelsaNex.ClientUnity.Data;
    using BelsaNex.ClientUnity.Data.Interfaces;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class CapturedHeroes : GameData, IPowerContributor
    {
        public List<Hero> heroes;

        public CapturedHeroes(string type, string subtype) : base(type, subtype)
        {
            this.heroes = new List<Hero>();
        }

        /// <summary>
        /// This constructor chains to the (type, subtype) constructor first, so the heroes list
        /// exists before CopyArrayToList fills it from the mold.
        /// </summary>
        public CapturedHeroes(CapturedHeroesMold mold) : this(mold.type, mold.subtype)
        {
            this.X = mold.x;
            this.Y = mold.y;
            this.PlayerUid = mold.player;
            GameData.CopyArrayToList<HeroMold, Hero>(mold.heroes, this.heroes);
            this.PlayerName = mold._player_name;
            this.PlayerIcon = mold._player_icon;
        }

        /// <summary>
        /// This constructor is reachable only through Create. It fixes both type and subtype to
        /// "captured_heroes", leaves PlayerIcon at 0 and starts with an empty hero list.
        /// </summary>
        private CapturedHeroes(int x, int y, long playerUid, string playerName) : this("captured_heroes", "captured_heroes")
        {
            this.X = x;
            this.Y = y;
            this.PlayerUid = playerUid;
            this.PlayerName = playerName;
        }

        public static CapturedHeroes Create(int x, int y, long playerUid, string playerName) => 
            new CapturedHeroes(x, y, playerUid, playerName);

        public long GetCurrentPower() => 
            this.heroes.GetCurrentPower<Hero>();

        /// <summary>
        /// A null or empty list gives null, so callers must check the result before using it.
        /// </summary>
        public Hero GetHero() => 
            ((this.heroes == null) || (this.heroes.Count <= 0)) ? null : this.heroes[0];

        public int X { get; set; }

        public int Y { get; set; }

        public long PlayerUid { get; set; }

        public string PlayerName { get; set; }

        public int PlayerIcon { get; set; }
    }
}
