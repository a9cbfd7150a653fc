/*
 * Describes one hero level: the XP needed, skill point grants, a reward, power, stats, tier,
 * revive time and an attribute list. OnParseKey fills the fields from JSON. The getters, such as
 * GetAttack, read named entries out of attributes through GetAttributeValue. DoClone makes a
 * shallow copy, so the reward, stats and attributes objects are shared with the source.
 */
using System;
using BelsaNex.ClientUnity;
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;
namespace BelsaNex.ClientUnity.Data
{
public partial class HeroLevelMold : JsonGameMold
	{
		public System.Int64 xp_required;
		public System.Int32 skill_points;
		public System.Int32 monster_skill_points;
		public RewardMold reward;
		public System.Int32 power;
		public StatMold[] stats;
		public System.Int32 tier;
		public System.Int32 revive_seconds;
		public AttributeMold[] attributes;

		public HeroLevelMold()
		: base("hero_level")
		{
		}

		/// <summary>
		/// Looks up the attribute with the given key. A null attributes array or a null result from
		/// Get both yield 0, so for a level whose attributes have no "speed" entry, GetSpeed
		/// returns 0.
		/// </summary>
		private int GetAttributeValue(string key)
		{
			AttributeMold attr = attributes != null ? attributes.Get<AttributeMold>(key) : null;
			if(attr == null)
				return 0;
			return attr.value;
		}

		/// <summary>
		/// The literal key strings in these getters are the only link to the attribute data, so
		/// renaming one changes which entry is read.
		/// </summary>
		public int GetAttack()
		{
			return GetAttributeValue("attack");
		}

		public int GetDefense()
		{
			return GetAttributeValue("defense");
		}

		public int GetHealth()
		{
			return GetAttributeValue("health");
		}

		public int GetSpeed()
		{
			return GetAttributeValue("speed");
		}

		public int GetLoad()
		{
			return GetAttributeValue("load");
		}

		public int GetMonsterAttack()
		{
			return GetAttributeValue("monster_attack");
		}

		public override JsonGameMold CloneNew()
		{
			return new HeroLevelMold();
		}

		protected override object DoClone()
		{
			return new HeroLevelMold()
			{
		 xp_required = this.xp_required, skill_points = this.skill_points, monster_skill_points = this.monster_skill_points, reward = this.reward, power = this.power, stats = this.stats, tier = this.tier, revive_seconds = this.revive_seconds, attributes = this.attributes
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
		{
			switch(key)
			{
				case "xp_required":
				{
					xp_required = value.GetLong();
					break;
				}
				case "skill_points":
				{
					skill_points = (int) value;
					break;
				}
				case "monster_skill_points":
				{
					monster_skill_points = (int) value;
					break;
				}
				case "reward":
				{
					reward = value.ParseBaseObject<RewardMold>(moldManager, isMold);
					break;
				}
				case "tier":
				{
					tier = (int) value;
					break;
				}
				case "power":
				{
					power = (int) value;
					break;
				}
				case "stats":
				{
					stats = value.ParseBaseObjectArray<StatMold>(moldManager, isMold);
					break;
				}
				case "revive_seconds":
				{
					revive_seconds = (int) value;
					break;
				}
				case "attributes":
				{
					attributes = value.ParseBaseObjectArray<AttributeMold>(moldManager, isMold);
					break;
				}
			}
		}
	}
}
