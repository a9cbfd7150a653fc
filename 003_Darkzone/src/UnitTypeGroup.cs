/*
 * Defines fixed, named sets of unit type subtypes used to group units. The private constructor
 * means these static instances are the only groups. Groups overlap: "vehicle" belongs to both
 * GroundUnits and Vehicles. Each group resolves its subtypes to UnitTypeMolds on first access and
 * caches the list. Subtypes with no mold are left out, so they never match in the membership
 * checks.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class UnitTypeGroup
{
	/// <summary>
	/// The tag fields must be declared before the groups that use them. Static initializers run in
	/// textual order, so a group declared first would get a null name.
	/// </summary>
	[Translate("Ground Units", false)]
	private static readonly string unitGroupGroundUnitsTag = "unit_group_ground_units";
	public static readonly UnitTypeGroup GroundUnits = new UnitTypeGroup(unitGroupGroundUnitsTag, new string[] { "light_infantry", "heavy_infantry", "vehicle" });
	
	[Translate("Ground Defenses", false)]
	private static readonly string unitGroupGroundDefensesTag = "unit_group_ground_defenses";
	public static readonly UnitTypeGroup GroundDefenses = new UnitTypeGroup(unitGroupGroundDefensesTag, new string[] { "basic_defense", "advanced_defense", "experimental_defense" });
	
	[Translate("Infantry", false)]
	private static readonly string unitGroupInfantryTag = "unit_group_infantry";
	public static readonly UnitTypeGroup Infantry = new UnitTypeGroup(unitGroupInfantryTag, new string[] { "light_infantry", "heavy_infantry" });
	
	[Translate("Vehicles", false)]
	private static readonly string unitGroupVehiclesTag = "unit_group_vehicles";
	public static readonly UnitTypeGroup Vehicles = new UnitTypeGroup(unitGroupVehiclesTag, new string[] { "vehicle", "air" });
	
	[Translate("Defenses", false)]
	private static readonly string unitGroupDefensesTag = "unit_group_defenses";
	public static readonly UnitTypeGroup Defenses = new UnitTypeGroup(unitGroupDefensesTag, new string[] { "basic_defense", "advanced_defense", "experimental_defense", "air_defense" });

	[Translate("Specialized Infantry", false)]
	private static readonly string unitGroupSpecializedInfantryTag = "unit_group_specialized_infantry";
	public static readonly UnitTypeGroup SpecializedInfantry = new UnitTypeGroup(unitGroupSpecializedInfantryTag, new string[] { "mech_infantry", "prototype_infantry", "prototype_sniper", "alien_light_infantry", "alien_heavy_infantry" });
	
	[Translate("Specialized Vehicles", false)]
	private static readonly string unitGroupSpecializedVehiclesTag = "unit_group_specialized_vehicles";
	public static readonly UnitTypeGroup SpecializedVehicles = new UnitTypeGroup(unitGroupSpecializedVehiclesTag, new string[] { "mech_vehicle", "prototype_air", "prototype_vehicle", "mech_antiair", "mech_antipersonnel", "alien_air_vehicle", "alien_vehicle" });
	
	private readonly string name;
	private readonly string[] includedUnits;
	private List<UnitTypeMold> includedUnitTypes;

	private UnitTypeGroup(string name, string[] includedUnits)
	{
		this.name = name;
		this.includedUnits = includedUnits;
	}

	public string Name
	{
		get
		{
			return name;
		}
	}

	public List<UnitTypeMold> IncludedUnits
	{
		get
		{
			// Lookup is deferred to first use and then cached. Any mold added later is not picked
			// up.
			if (includedUnitTypes == null)
			{
				includedUnitTypes = PopulateGroup(includedUnits);
			}
			return includedUnitTypes;
		}
	}

	private List<UnitTypeMold> PopulateGroup(string[] subtypes)
	{
		List<UnitTypeMold> unitTypes = new List<UnitTypeMold>();
		for (int i = 0; i < subtypes.Length; i++)
		{
			// Molds are looked up by type "unit_type" plus the subtype.
			UnitTypeMold unitType = MoldManager.Get().GetMold<UnitTypeMold>("unit_type", subtypes[i]);
			if (unitType != null)
			{
				unitTypes.Add(unitType);
			}
		}
		return unitTypes;
	}

	public static bool IsUnitInGroup(UnitMold unitMold, UnitTypeGroup typeGroup)
	{
		int numberOfIncludedUnitTypes = typeGroup.IncludedUnits.Count;
		for (int i = 0; i < numberOfIncludedUnitTypes; i++)
		{
			// Membership is decided by the unit mold's unit type subtype matching one of the
			// resolved group types.
			if (typeGroup.IncludedUnits[i].subtype.Equals(unitMold.unit_type.subtype))
			{
				return true;
			}
		}
		return false;
	}

	public bool IsUnitTypeInGroup(string unitTypeSubtype)
	{
		int numberOfIncludedUnitTypes = IncludedUnits.Count;
		for (int i = 0; i < numberOfIncludedUnitTypes; i++)
		{
			// Null entries are skipped before their subtype is compared.
			if (IncludedUnits[i] != null && IncludedUnits[i].subtype.Equals(unitTypeSubtype))
			{
				return true;
			}
		}
		return false;
	}
}
