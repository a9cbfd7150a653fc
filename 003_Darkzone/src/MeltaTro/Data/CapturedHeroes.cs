/*
 * Holds the heroes a player has placed at map position X, Y. It is built from a
 * CapturedHeroesMold, through the constructor or the explicit cast, or directly through Create
 * with a fixed type and subtype. Its power contribution is computed over the whole hero list,
 * while GetHero exposes only the first entry.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data
{
	public class CapturedHeroes : GameData, IPowerContributor
	{
		public List<Hero> heroes;

		public CapturedHeroes( string type, string subtype ) : base( type, subtype )
		{
			heroes = new List<Hero>();
		}

		public CapturedHeroes( CapturedHeroesMold mold ) : this( mold.type, mold.subtype )
		{
			X = mold.x;
			Y = mold.y;
			PlayerUid = mold.player;

			CopyArrayToList<HeroMold, Hero>( mold.heroes, heroes );

			PlayerName = mold._player_name;
			PlayerIcon = mold._player_icon;
		}

		/// <summary>
		/// Private and reached only through Create, which fixes both type and subtype to
		/// "captured_heroes" and leaves the hero list empty.
		/// </summary>
		CapturedHeroes( int x, int y, long playerUid, string playerName ) : this( "captured_heroes", "captured_heroes" )
		{
			X = x;
			Y = y;
			PlayerUid = playerUid;
			PlayerName = playerName;
		}

		public int X
		{
			get;
			set;
		}

		public int Y
		{
			get;
			set;
		}

		public long PlayerUid
		{
			get;
			set;
		}

		public string PlayerName
		{
			get;
			set;
		}

		public int PlayerIcon
		{
			get;
			set;
		}

		#region Cast

		public static explicit operator CapturedHeroes( CapturedHeroesMold mold )
		{
			if (mold == null)
			{
				return null;
			}

			return new CapturedHeroes( mold );
		}

		public static CapturedHeroes Create( int x, int y, long playerUid, string playerName )
		{
			return new CapturedHeroes( x, y, playerUid, playerName );
		}

		#endregion // Cast

		public long GetCurrentPower()
		{
			return heroes.GetCurrentPower();
		}

		/// <summary>
		/// Returns null when the list is empty, so callers must check the result before using the
		/// hero.
		/// </summary>
		public Hero GetHero()
		{
			return heroes != null && heroes.Count > 0 ? heroes[0] : null;
		}
	}
}
