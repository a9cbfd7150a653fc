/*
 * Checks a prerequisite against a player or a city. The subtype picks the check: structure count,
 * research level, hero skill level, counter value or objective level. The target is named by
 * TargetSubtype, and Quantity or Level give the threshold.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
	public class Requirement : GameData
	{
		public Requirement(RequirementMold requirement) : base(requirement.type, requirement.subtype)
		{
			this.TargetSubtype = requirement.target_subtype;
			this.Quantity = requirement.quantity;
			this.Level = requirement.level;
		}

		public string TargetSubtype { get; set; }
		public int Quantity { get; set; }
        public int Level { get; set; }

		public static explicit operator Requirement(RequirementMold mold)
		{
			if (mold == null) return null;

			return new Requirement(mold);
		}

		public bool CheckRequirementMet()
		{
			// This overload leaves the check to RequirementUtils.
			return RequirementUtils.CheckRequirementMet(this);
		}

		public bool CheckRequirementMet(City city)
		{
			// Uses the current player together with the given city.
			return CheckRequirementMet(Player.GetCurrentPlayer(), city);
		}

		public bool CheckRequirementMet(Player player, City city = null)
		{

			switch (subtype)
			{
				
				case "structure":
					//Make sure we at least get one as requirement
					int quantity = city.GetStructureCount(TargetSubtype, Level);
					// A Quantity of 0 or less still needs one structure. A Quantity of 3 needs
					// three.
					int requirementQuantity = System.Math.Max(Quantity, 1);
					return quantity >= requirementQuantity;
				case "research":
					if (player == null) return false;
					Research research = player.GetResearch().Get(TargetSubtype);
					// A research the player lacks fails, and so does one below Level.
					return research != null && research.Level >= Level;
				case "hero_skill":
					if (player == null) return false;
					Hero hero = player.GetHero();
					HeroSkill heroSkill = hero.GetSkills().Get(TargetSubtype);
					return heroSkill != null && heroSkill.Level >= Level;
				case "counter":
					if (player == null) return false;
					long counter = player.GetCounterQuantity(TargetSubtype);
					// The only player check that compares Quantity, since counters have no level.
					return counter >= Quantity;
				case "objective":
					if (player == null) return false;
					Objective objective = player.GetObjectives().Get(TargetSubtype);
					return objective != null && objective.Level >= Level;
				default:
					LogUtils.LogError("You do not meet the prerequisite of " + Quantity + " x " + this.subtype + " " + TargetSubtype + " (Level " + Level + ")");
					// Unknown subtypes log and fail.
					return false;
			}
		}
	}
}
