/*
 * Holds one hero: identity, owner, name, icon, XP, energy and a return timestamp. It also holds
 * nested skills, stats, levels, equipped items and slots, plus underscore-prefixed owner and
 * alliance fields. OnParseKey fills these key by key and passes nested arrays to
 * ParseBaseObjectArray with the mold manager. DoClone produces a shallow copy that shares the
 * nested arrays, and GetName exposes the name through INameable.
 */
using System;
using BelsaNex.ClientUnity;
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;
namespace BelsaNex.ClientUnity.Data
{
	public partial class HeroMold : JsonGameMold, INameable
	{
		public System.Int64 uid;
		/// <summary>
		/// Set only when a "uid" key is parsed, so a hero whose JSON gives a uid of 0 can be told
		/// apart from a hero that never had one.
		/// </summary>
		public System.Boolean hasUid;
		public System.Int64 ownerUid;
		public System.Int32 icon;
		public System.String name;
		public System.Int64 xp;
		public System.Int64 return_ts;
		public System.Int32 energy;
		public HeroSkillMold[] skills;
		public StatMold[] stats;
		public HeroLevelMold[] levels;
		public ItemMold[] equipped;
		public SlotMold[] slots;
		public System.String _owner_name;
		public System.Int32 _owner_icon;
		public System.String _alliance_tag;
		public System.Int64 _alliance;
		public System.Int32 _alliance_faction;

		public HeroMold()
		: base("hero")
		{
			// The alliance fields start at -1 instead of 0, so a hero parsed without "_alliance"
			// or "_alliance_faction" keeps -1 in them. CloneNew also gets these defaults through
			// this constructor.
			_alliance = -1L;
			_alliance_faction = -1;
		}

		public override JsonGameMold CloneNew()
		{
			return new HeroMold();
		}

		protected override object DoClone()
		{
			return new HeroMold()
			{
		 uid = this.uid, hasUid = this.hasUid, ownerUid = this.ownerUid, name = this.name, icon = this.icon, xp = this.xp, energy = this.energy, skills = this.skills, stats = this.stats, levels = this.levels, equipped = this.equipped, slots = this.slots, return_ts = this.return_ts, _owner_name = this._owner_name, _owner_icon = this._owner_icon, _alliance = this._alliance, _alliance_tag = this._alliance_tag, _alliance_faction = this._alliance_faction
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
		{
			switch(key)
			{
				case "uid":
				{
					uid = value.GetLong();
					hasUid = true;
					break;
				}
				case "owner":
				{
					// The JSON key is "owner" but the value lands in ownerUid, so the key and
					// field names differ here.
					ownerUid = value.GetLong();
					break;
				}
				case "name":
				{
					name = (string) value;
					break;
				}
				case "xp":
				{
					xp = value.GetLong();
					break;
				}
				case "energy":
				{
					energy = (int) value;
					break;
				}
				case "icon":
				{
					icon = (int) value;
					break;
				}
				case "skills":
				{
					skills = value.ParseBaseObjectArray<HeroSkillMold>(moldManager, isMold);
					break;
				}
				case "stats":
				{
					stats = value.ParseBaseObjectArray<StatMold>(moldManager, isMold);
					break;
				}
				case "levels":
				{
					levels = value.ParseBaseObjectArray<HeroLevelMold>(moldManager, isMold);
					break;
				}
				case "equipped":
				{
					equipped = value.ParseBaseObjectArray<ItemMold>(moldManager, isMold);
					break;
				}
				case "slots":
				{
					slots = value.ParseBaseObjectArray<SlotMold>(moldManager, isMold);
					break;
				}
				case "return_ts":
				{
					return_ts = value.GetLong();
					break;
				}
				case "_owner_name":
				{
					// The null checks on _owner_name and _alliance_tag let a null JSON value clear
					// the field instead of reaching the string cast.
					_owner_name = value != null ? (string) value : null;
					break;
				}
				case "_owner_icon":
				{
					_owner_icon = value.GetInt();
					break;
				}
				case "_alliance":
				{
					_alliance = value.GetLong();
					break;
				}
				case "_alliance_tag":
				{
					_alliance_tag = value != null ? (string) value : null;
					break;
				}
				case "_alliance_faction":
				{
					_alliance_faction = value.GetInt();
					break;
				}
			}
		}

		public String GetName()
		{
			return name;
		}
	}
}
