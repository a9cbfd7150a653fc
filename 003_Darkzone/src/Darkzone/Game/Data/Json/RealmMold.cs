/*
 * Realm, territory and tile data read from JSON. Each mold parses keys one at a time in OnParseKey
 * and makes a shallow copy in DoClone. RealmMold and its siblings convert to GameData through an
 * explicit cast that Convert calls. RealmMold accepts two key spellings for both its name and its
 * population, and it nests relocate targets, tile lists, a top alliance and a top player.
 * TerritoryMold holds a uid and a grid of nodes. TileMold carries just x and y.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using JsonRefsAccess;
using LitJson;

namespace Darkzone.Game.Data.Json
{
	[ClassReference("6.1.0/realm")]
	public class RealmMold : JsonGameMold, INameable
	{
		public static readonly string DefaultRealmMold = "generic";

		public string name;
		public int size;
		public long uid;
		public long channel;
		public long territory;
		public bool shutdown;
		public bool spawn_locked;
		public bool static_locked;
		public bool pvp_challenges;

		public RelocateRealmMold[] relocate_allowed;

		public TileMold[] valid_tiles_3x3;
		public TileMold[] valid_tiles_5x5;



		/// <summary>
		/// The mapping attribute lists both population and _population, and OnParseKey accepts both
		/// keys for this field.
		/// </summary>
		[PropJsonMapping("population", "_population")] public int _population;
		public AllianceMold _top_alliance;
		public PlayerMold _top_player;
		public int _age;

		public RealmMold() : base("realm") { }

		public override JsonGameMold CloneNew()
		{
			return new RealmMold();
		}

		/// <summary>
		/// Copies all sixteen instance fields. Arrays and the nested alliance and player molds are
		/// shared with the source.
		/// </summary>
		protected override object DoClone()
		{
			return new RealmMold
			{
				uid = this.uid,
				name = this.name,
				channel = this.channel,
				size = this.size,
				territory = this.territory,
				shutdown = this.shutdown,
				spawn_locked = this.spawn_locked,
				_population = this._population,
				_top_alliance = this._top_alliance,
				_top_player = this._top_player,
				_age = this._age,
				relocate_allowed = this.relocate_allowed,
				static_locked = this.static_locked,
				pvp_challenges = this.pvp_challenges,
				valid_tiles_3x3 = this.valid_tiles_3x3,
				valid_tiles_5x5 = this.valid_tiles_5x5
			};
		}

		public override GameData Convert()
		{
			return (Realm) this;
		}

		public static explicit operator Realm(RealmMold mold)
		{
			if(mold == null)
			{
				return null;
			}
			return new Realm(mold);
		}

		/// <summary>
		/// Keys that match no case are ignored. When one object holds both spellings of a paired
		/// key, the one parsed later wins.
		/// </summary>
		protected override void OnParseKey(string key, JsonData value)
		{
			switch(key)
			{
				case "uid":
					uid = value.GetLong();
					break;
				case "name":
				// Both name and _name fill the same field, so the realm's name is set from
				// whichever spelling appears.
				case "_name":
					name = (string) value;
					break;
				case "channel":
					channel = value.GetLong();
					break;
				case "size":
					size = (int) value;
					break;
				case "territory":
					territory = value.GetLong();
					break;
				case "spawn_locked":
					spawn_locked = (bool) value;
					break;
				case "pvp_challenges":
					pvp_challenges = value.GetBoolean();
					break;
				case "relocate_allowed":
					relocate_allowed = value.ParseBaseObjectArray<RelocateRealmMold>(isMold);
					break;
				case "static_locked":
					static_locked = value.GetBoolean();
					break;
				case "shutdown":
					shutdown = value.GetBoolean();
					break;
				case "population":
				// As with name, both key spellings land in _population, read through GetInt().
				case "_population":
					_population = value.GetInt();
					break;
				case "_age":
					_age = value.GetInt();
					break;
				case "_top_alliance":
					// The top alliance and top player pass a literal false instead of this
					// instance's isMold.
					_top_alliance = value.ParseBaseObject<AllianceMold>(false);
					break;
				case "_top_player":
					_top_player = value.ParseBaseObject<PlayerMold>(false);
					break;
				case "valid_tiles_3x3":
					valid_tiles_3x3 = value.ParseBaseObjectArray(valid_tiles_3x3, isMold);
					break;
				case "valid_tiles_5x5":
					valid_tiles_5x5 = value.ParseBaseObjectArray(valid_tiles_5x5, isMold);
					break;
			}
		}

		public string GetName()
		{
			return name;
		}
	}

	/// <summary>
	/// Carries a single realm id, which fills RealmMold.relocate_allowed entries.
	/// </summary>
	[ClassReference("6.1.0/relocate_realm")]
	public class RelocateRealmMold : JsonGameMold
	{
		public long realm;

		public RelocateRealmMold() : base("relocate_realm") { }

		public override JsonGameMold CloneNew()
		{
			return new RelocateRealmMold();
		}

		protected override object DoClone()
		{
			return new RelocateRealmMold
			{
				realm = this.realm
			};
		}

		public override GameData Convert()
		{
			return (RelocateRealm) this;
		}

		public static explicit operator RelocateRealm(RelocateRealmMold mold)
		{
			if(mold == null)
			{
				return null;
			}
			return new RelocateRealm(mold);
		}

		/// <summary>
		/// Only the realm key is read, through GetLong(false).
		/// </summary>
		protected override void OnParseKey(string key, JsonData value)
		{
			switch(key)
			{
				case "realm":
					realm = value.GetLong(false);
					break;
			}
		}
	}

	/// <summary>
	/// A territory uid with its grid of nodes. Clones share the grid array.
	/// </summary>
	[ClassReference("6.1.0/territory")]
	public class TerritoryMold : JsonGameMold
	{
		public long uid;
		public GridNodeMold[] grid;

		public TerritoryMold() : base("territory") { }

		public override JsonGameMold CloneNew()
		{
			return new TerritoryMold();
		}

		protected override object DoClone()
		{
			return new TerritoryMold
			{
				uid = this.uid,
				grid = this.grid
			};
		}

		public override GameData Convert()
		{
			return (Territory) this;
		}

		public static explicit operator Territory(TerritoryMold mold)
		{
			if(mold == null)
			{
				return null;
			}
			return new Territory(mold);
		}

		protected override void OnParseKey(string key, JsonData value)
		{
			switch(key)
			{
				case "uid":
					uid = value.GetLong();
					break;
				case "grid":
					grid = value.ParseBaseObjectArray<GridNodeMold>(isMold);
					break;
			}
		}
	}

	/// <summary>
	/// A bare x,y pair used in RealmMold's valid_tiles_3x3 and valid_tiles_5x5 lists.
	/// </summary>
	[ClassReference("6.1.0/tile")]
	public class TileMold : JsonGameMold
	{
		public int x;
		public int y;

		public TileMold() : base("tile") { }

		public override JsonGameMold CloneNew()
		{
			return new TileMold();
		}

		protected override object DoClone()
		{
			return new TileMold
			{
				x = this.x,
				y = this.y
			};
		}

		/// <summary>
		/// Both coordinates use direct int casts, which throw if the value is not an integer.
		/// </summary>
		protected override void OnParseKey(string key, JsonData value)
		{
			switch(key)
			{
				case "x":
					x = (int) value;
					break;
				case "y":
					y = (int) value;
					break;
			}
		}
	}
}
