/*
 * Research data read from JSON: a named category, per-level data, and the research itself, which
 * owns an array of levels plus its current level, timestamps and help-request state. Each mold
 * parses keys one at a time in OnParseKey, makes a shallow copy in DoClone, and becomes its
 * GameData type through an explicit cast that Convert calls, with null mapping to null.
 * ResearchMold adds GetMaxLevel and GetLevelAt for indexing into its levels array.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using JsonRefsAccess;
using LitJson;

namespace Darkzone.Game.Data.Json
{
	/// <summary>
	/// A named research category, exposed through INameable.GetName.
	/// </summary>
	[ClassReference("6.1.0/research_category")]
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
				name = this.name
			};
		}

		public override GameData Convert()
		{
			return (ResearchCategory) this;
		}

		/// <summary>
		/// A null category gives a null ResearchCategory. Convert always passes this, so the result
		/// there is never null.
		/// </summary>
		public static explicit operator ResearchCategory(ResearchCategoryMold category)
		{
			if(category == null)
			{
				return null;
			}
			return new ResearchCategory(category);
		}

		protected override void OnParseKey(string key, JsonData value)
		{
			switch(key)
			{
				case "name":
					name = (string) value;
					break;
			}
		}

		public string GetName()
		{
			return name;
		}
	}

	/// <summary>
	/// One research level: requirements, costs, power, upgrade cost, reward, stats, cooldown and
	/// buffs.
	/// </summary>
	[ClassReference("6.1.0/research_level")]
	public class ResearchLevelMold : JsonGameMold
	{
		public RequirementMold[] requirements;
		public CostMold[] costs;
		public long power;
		public int upgrade_cost;
		public RewardMold reward;
		public StatMold[] stats;
		public int cooldown;
		public BuffMold[] buffs;

		public ResearchLevelMold() : base("research_level") { }

		public override JsonGameMold CloneNew()
		{
			return new ResearchLevelMold();
		}

		/// <summary>
		/// Shallow copy of all eight fields. The arrays and the reward mold are shared with the
		/// source.
		/// </summary>
		protected override object DoClone()
		{
			return new ResearchLevelMold
			{
				requirements = this.requirements,
				costs = this.costs,
				power = this.power,
				upgrade_cost = this.upgrade_cost,
				reward = this.reward,
				stats = this.stats,
				cooldown = this.cooldown,
				buffs = this.buffs
			};
		}

		public override GameData Convert()
		{
			return (ResearchLevel) this;
		}

		public static explicit operator ResearchLevel(ResearchLevelMold researchLevel)
		{
			if(researchLevel == null)
			{
				return null;
			}
			return new ResearchLevel(researchLevel);
		}

		/// <summary>
		/// The array fields go through the overload that takes the field's current value.
		/// upgrade_cost and cooldown are direct int casts and throw on non-integer JSON.
		/// </summary>
		protected override void OnParseKey(string key, JsonData value)
		{
			switch(key)
			{
				case "requirements":
					requirements = value.ParseBaseObjectArray(requirements, isMold);
					break;
				case "costs":
					costs = value.ParseBaseObjectArray(costs, isMold);
					break;
				case "upgrade_cost":
					upgrade_cost = (int) value;
					break;
				case "power":
					power = value.GetLong();
					break;
				case "reward":
					reward = value.ParseBaseObject<RewardMold>(isMold);
					break;
				case "stats":
					stats = value.ParseBaseObjectArray(stats, isMold);
					break;
				case "cooldown":
					cooldown = (int) value;
					break;
				case "buffs":
					buffs = value.ParseBaseObjectArray(buffs, isMold);
					break;
			}
		}
	}

	/// <summary>
	/// A research entry with its category, level table, current level, upgrade and cooldown
	/// timestamps, and help-request fields.
	/// </summary>
	[ClassReference("6.1.0/research")]
	public class ResearchMold : JsonGameMold, INameable
	{
		public string name;
		public ResearchCategoryMold category;
		public ResearchLevelMold[] levels;
		public int level;
		public long upgrade_ts;
		public long cooldown_ts;
		public bool ally_upgrade;
		public bool help_request_allowed;
		public long help_request_id;

		public ResearchMold() : base("research") { }

		public override JsonGameMold CloneNew()
		{
			return new ResearchMold();
		}

		/// <summary>
		/// The category and levels are shared by reference with the clone.
		/// </summary>
		protected override object DoClone()
		{
			return new ResearchMold
			{
				name = this.name,
				category = this.category,
				levels = this.levels,
				level = this.level,
				upgrade_ts = this.upgrade_ts,
				cooldown_ts = this.cooldown_ts,
				ally_upgrade = this.ally_upgrade,
				help_request_id = this.help_request_id,
				help_request_allowed = this.help_request_allowed
			};
		}

		public override GameData Convert()
		{
			return (Research) this;
		}

		public static explicit operator Research(ResearchMold research)
		{
			if(research == null)
			{
				return null;
			}
			return new Research(research);
		}
		
		/// <summary>
		/// Returns the highest valid index, not the level count. Five levels give 4. This needs
		/// levels to have been parsed, since a null array throws here.
		/// </summary>
		public int GetMaxLevel()
		{
			return levels.Length - 1;
		}

		/// <summary>
		/// Returns null when levels is null or the index reaches Length. With five levels,
		/// GetLevelAt(GetMaxLevel()) returns the last entry, and GetLevelAt(5) returns null.
		/// </summary>
		public ResearchLevelMold GetLevelAt(int level)
		{
			if(levels == null || level >= levels.Length)
			{
				return null;
			}
			return levels[level];
		}

		protected override void OnParseKey(string key, JsonData value)
		{
			switch(key)
			{
				case "name":
					name = (string) value;
					break;
				case "category":
					// The category is parsed as a full nested mold using this instance's isMold
					// flag.
					category = value.ParseBaseObject<ResearchCategoryMold>(isMold);
					break;
				case "levels":
					levels = value.ParseBaseObjectArray(levels, isMold);
					break;
				case "level":
					level = (int) value;
					break;
				case "upgrade_ts":
					upgrade_ts = value.GetLong(false);
					break;
				case "cooldown_ts":
					cooldown_ts = value.GetLong(false);
					break;
				case "ally_upgrade":
					ally_upgrade = (bool) value;
					break;
				case "help_request_id":
					help_request_id = value.GetLong(false);
					break;
				case "help_request_allowed":
					help_request_allowed = (bool)value;
					break;
			}
		}

		public string GetName()
		{
			return name;
		}
	}
}
