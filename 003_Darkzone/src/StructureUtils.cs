/*
 * Validates building and upgrading city structures and looks them up. Each validator runs its
 * checks in a fixed order and returns the first failing StructureValidationResult, so callers see
 * only one reason. Build data (levels, requirements, costs) come from a shared template fetched
 * from the StructureCache by subtype, not from a placed building. Several helpers read the current
 * home city directly to count allowances, find the next headquarters level that raises an
 * allowance, sum resource generation, and find structures by type, slot or upgrade state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

public static class StructureUtils
{
	/// <summary>
	/// Maps the enum to its subtype string and continues with the current home city.
	/// </summary>
	public static StructureValidationResult ValidateBuild( StructureType structureType, ISlotIdentifier slotIdentifier, bool instantFinish, bool playSounds )
	{
		return ValidateBuild( EnumUtils.GetStructureSubtype( structureType ), slotIdentifier, instantFinish, playSounds );
	}

	public static StructureValidationResult ValidateBuild( string structureSubtype, ISlotIdentifier slotIdentifier, bool instantFinish, bool playSounds = false )
	{
		City city = Player.GetCurrentHome();
		return ValidateBuild( city, structureSubtype, slotIdentifier, instantFinish, playSounds );
	}

	/// <summary>
	/// The checks run in this order: input, vacant slot, city allowance, cached template, level 1,
	/// requirements. Then instant builds check only the premium cost, while normal builds check
	/// engineer availability followed by the regular cost.
	/// </summary>
	public static StructureValidationResult ValidateBuild( City city, string structureSubtype, ISlotIdentifier slotIdentifier, bool instantFinish, bool playSounds )
	{
		if( !ValidateInput( city, structureSubtype, slotIdentifier ) ){
			return StructureValidationResult.UnableToBuild;
		}

		if( !ValidatePositionVacant( city, structureSubtype, slotIdentifier ) ){
			return StructureValidationResult.SlotAlreadyOccupied;
		}

		StructureValidationResult structureAllowedResult = city.IsStructureAllowed( structureSubtype );
		if( structureAllowedResult != StructureValidationResult.Success ){
			return structureAllowedResult;
		}

		Structure structure = GetCachedStructure( structureSubtype );
		if( structure == null ){
			return StructureValidationResult.UnableToBuild;
		}

		// Level 1 of the cached template; a null level is reported as StructureNotUnlocked.
		IUpgradeLevel level = (IUpgradeLevel) structure.GetLevelAt(1);
		if (level == null){
			return StructureValidationResult.StructureNotUnlocked;
		}

		if(!structure.ValidateRequirements(city, level)){
			return StructureValidationResult.RequirementsNotMet;
		}

		// Instant builds skip the engineer check entirely.
		if(instantFinish) {
			if(ValidatePremiumCosts( structureSubtype, 1, playSounds)){
				return StructureValidationResult.Success;
			}
			return StructureValidationResult.NotEnoughPremiumCurrency;
		}

		if( !city.HasEngineerAvailable() ){
			return StructureValidationResult.EngineersAreBusy;
		}

		if(ValidateCosts( structureSubtype, playSounds )){
			return StructureValidationResult.Success;
		}
		return StructureValidationResult.NotEnoughCurrency;
	}

	/// <summary>
	/// Checks no slot. The allowance result is computed first but returned only after the template,
	/// level 1 and requirement checks pass, so those failures take precedence over an allowance
	/// failure.
	/// </summary>
	public static StructureValidationResult ValidateCanBuildAnyStructure( City city, string structureSubtype )
	{
		StructureValidationResult structureAllowedResult = city.IsStructureAllowed(structureSubtype);

		Structure structure = GetCachedStructure( structureSubtype );

		if (structure == null){
			return StructureValidationResult.UnableToBuild;
		}

		IUpgradeLevel level = (IUpgradeLevel) structure.GetLevelAt(1);

		if (level == null){
			return StructureValidationResult.StructureNotUnlocked;
		}

		if(!structure.ValidateRequirements(city, level))
		{
			return StructureValidationResult.RequirementsNotMet;
		}

		return structureAllowedResult;
	}

	/// <summary>
	/// This is the slot, allowance and requirement part of ValidateBuild without any cost checks.
	/// upgrade = true skips the vacancy and allowance checks, the engineer check runs only when
	/// validateBuilder is set, and requirements are checked for the given level instead of level 1.
	/// </summary>
	public static StructureValidationResult ValidatePrimaryRequirements( City city, string structureSubtype, ISlotIdentifier slotIdentifier, int level = 1, bool upgrade = false, bool validateBuilder = false)
	{
		if( !ValidateInput(city, structureSubtype, slotIdentifier))
		{
			return StructureValidationResult.UnableToBuild;
		}

		if( !upgrade )
		{
			if( !ValidatePositionVacant( city, structureSubtype, slotIdentifier ) )
			{
				return StructureValidationResult.SlotAlreadyOccupied;
			}

			StructureValidationResult structureAllowedResult = city.IsStructureAllowed( structureSubtype );
			if( structureAllowedResult != StructureValidationResult.Success )
			{
				return structureAllowedResult;
			}
		}
		if( validateBuilder && !city.HasEngineerAvailable() )
		{
			return StructureValidationResult.EngineersAreBusy;
		}

		Structure structure = GetCachedStructure( structureSubtype );
		if( structure == null ){
			return StructureValidationResult.UnableToBuild;
		}

		IUpgradeLevel structureLevel = (IUpgradeLevel) structure.GetLevelAt(level);

		if (structureLevel == null){
			return StructureValidationResult.StructureNotUnlocked;
		}

		if(!structure.ValidateRequirements(city, structureLevel)){
			return StructureValidationResult.RequirementsNotMet;
		}

		return StructureValidationResult.Success;
	}

	/// <summary>
	/// Checks, in order: structure state, next level existence, requirements, then premium cost for
	/// instant upgrades or engineers plus regular cost otherwise.
	/// </summary>
	public static StructureValidationResult ValidateUpgrade( City city, Structure structure, bool instantUpgrade, bool playSounds)
	{
		StructureValidationResult structureValidationResult = ValidateStructure( city, structure );
		if( structureValidationResult != StructureValidationResult.Success ){
			return structureValidationResult;
		}

		Player player = Player.GetCurrentPlayer();
		
		IUpgradeLevel nextLevel = (IUpgradeLevel) structure.GetNextLevel();
		if( nextLevel == null ){
			return StructureValidationResult.UpgradeLevelReached;
		}

		if( !structure.ValidateRequirements( city, nextLevel ) )
		{
			return StructureValidationResult.RequirementsNotMet;
		}

		if(instantUpgrade){
			// The premium cost is checked for the level one above the current level.
			if(ValidatePremiumCosts(structure.Subtype, structure.GetLevel()+1, playSounds)){
				return StructureValidationResult.Success;
			}
			return StructureValidationResult.NotEnoughPremiumCurrency;
		}

		if( !city.HasEngineerAvailable() ){
			return StructureValidationResult.EngineersAreBusy;
		}

		if( structure.ValidateCosts(player, nextLevel, playSounds)){
			return StructureValidationResult.Success;
		}
		return StructureValidationResult.NotEnoughCurrency;
	}

	private static StructureValidationResult ValidateStructure( City city, Structure structure )
	{
		if( city == null ){
			return StructureValidationResult.UnableToBuild;
		}

		// A Level of zero or below, or a structure already at maximum, yields UnableToBuild here.
		// UpgradeLevelReached comes only from a null GetNextLevel afterwards.
		if( structure == null || structure.Level <= 0 || structure.IsUpgradedToMax() ){
			return StructureValidationResult.UnableToBuild;
		}

		if( structure.IsUpgrading() ){
			return StructureValidationResult.AlreadyUpgrading;
		}

		return StructureValidationResult.Success;
	}

	public static Structure GetCachedStructure( string structureSubtype )
	{
		return GameManager.Instance.InstanceManager.StructureCache.GetCachedInstance(structureSubtype);
	}

	/// <summary>
	/// Returns false when either the template or the current player is missing; otherwise
	/// UpgradeUtils decides.
	/// </summary>
	public static bool ValidateCosts( string structureSubtype, bool playSounds )
	{
		Structure structure = GetCachedStructure( structureSubtype );
		if( structure == null ){
			return false;
		}
		Player player = Player.GetCurrentPlayer();
		if( player == null ){
			return false;
		}
		return UpgradeUtils.ValidateCosts( player, structure, playSounds );
	}

	public static bool ValidatePremiumCosts( string structureSubtype, int level, bool playSounds )
	{
		Player player = Player.GetCurrentPlayer();
		if( player == null ){
			return false;
		}
		return UpgradeUtils.ValidatePremiumCosts( player, structureSubtype, level, playSounds );
	}

	private static bool ValidateInput( City city, string structureSubtype, ISlotIdentifier slotIdentifier )
	{
		if( city == null ) {
			return false;
		}
		if( structureSubtype == null ) {
			return false;
		}
		// A negative slot position is rejected as invalid.
		if( slotIdentifier == null || slotIdentifier.GetSlotPosition() < 0){
			return false;
		}
		return true;
	}

	public static bool ValidatePositionVacant( City city, string structureSubtype, ISlotIdentifier slotIdentifier )
	{
		// The slot counts as vacant when the city has no structure of this subtype at this slot
		// position.
		Structure currentStructureInSlot = city.GetStructureByType( structureSubtype, slotIdentifier.GetSlotPosition() );
		return currentStructureInSlot == null;
	}

	public static int GetNextAllowanceLevel( StructureType structureType )
	{
		return GetNextAllowanceLevel( EnumUtils.GetStructureSubtype( structureType ) );
	}

	/// <summary>
	/// Returns the quantity of the first allowance whose target subtype matches, or 0 if none
	/// matches.
	/// </summary>
	public static int GetAllowance( string structureSubtype )
	{
		City city = Player.GetCurrentHome();
		List<StructureAllowance> allowances = city.GetStructureAllowances();

		int allowance = 0;
		for( int i = 0; i < allowances.Count; i++ )
		{
			if( structureSubtype.Equals( allowances[ i ].TargetSubtype ) )
			{
				allowance = allowances[ i ].Quantity;
				break;
			}
		}
		return allowance;
	}

	/// <summary>
	/// Returns the index, in the headquarters level list, of the first level whose allowance for
	/// this subtype exceeds the current level's allowance. It returns 1 when there is no
	/// headquarters and -1 when no level raises the allowance. For example, with a current
	/// allowance of 2 and levels allowing none, 1, 2 and 3, the result is index 3.
	/// </summary>
	public static int GetNextAllowanceLevel( string structureSubtype )
	{
		City city = Player.GetCurrentHome();

		Structure hqStruc = city.GetStructureByType( EnumUtils.GetStructureSubtype( StructureType.Headquarters ), 0 );
		if( hqStruc == null )
		{
			return 1;
		}

		StructureLevel lvl = (StructureLevel) hqStruc.GetCurrentLevel();
		StructureAllowance currentAllowance = lvl.GetStructureAllowances().GetByStructure( structureSubtype );

		ReadOnlyCollection<LazyInstance<StructureLevel, StructureLevelMold>> levels = hqStruc.Levels;
		for( int i = 0; i < levels.Count; i++ )
		{
			StructureLevel level = levels[ i ].GetInstance();
			StructureAllowance allowanceInLoop = level.GetStructureAllowances().GetByStructure( structureSubtype );

			if( allowanceInLoop == null )
			{
				continue;
			}
			// A missing current allowance makes any level that has one count as higher.
			if ( currentAllowance != null && allowanceInLoop.Quantity <= currentAllowance.Quantity )
			{
				continue;
			}
            // Found allowance above current allowance. so we have next allowance level.
			return i;
		}
		return -1;
	}

	/// <summary>
	/// Chooses the producing structures for the currency, adds the home headquarters except for
	/// Neutronium, and sums each structure's first generated resource quantity times 60. For
	/// example, refineries at 10 and 15 plus a headquarters at 5 give (10 + 15 + 5) * 60 = 1800.
	/// </summary>
	public static long GetTotalCityWideResourceGeneration(City city, CurrencyType requiredCurrencyType)
	{
		long totalResoucesPerMinute = 0;
		
		List<Structure> listOfPlacedStructures = null;
		List<Structure> listOfHqStructures = null;
		List<Structure> listOfAllStructures = null;

		if (requiredCurrencyType.Equals(CurrencyType.Alloy))
		{
			listOfPlacedStructures = city.GetStructureListByBuildingType(StructureType.AlloyRefinery);
		}
		else if (requiredCurrencyType.Equals(CurrencyType.Food))
		{

			listOfPlacedStructures = city.GetStructureListByBuildingType(StructureType.HydroponicFarm);
		}
		else if (requiredCurrencyType.Equals(CurrencyType.Oil))
		{

			listOfPlacedStructures = city.GetStructureListByBuildingType(StructureType.OilRig);
		}
		else if (requiredCurrencyType.Equals(CurrencyType.Tech))
		{
			listOfPlacedStructures = city.GetStructureListByBuildingType(StructureType.BlackMarket);
		}
		else if (requiredCurrencyType.Equals(CurrencyType.Neutronium))
		{
			Player player = Player.GetCurrentPlayer();
			List<City> cities = player.GetCities();
			for (int j = 0; j < cities.Count; j++)
			{
				City playerCity = cities[j];
				// Neutronium is gathered from non-home cities only, across all of the player's
				// cities.
				if (playerCity.IsHome())
				{
					continue;
				}

				List<Structure> structures = playerCity.GetStructures();
				// Only the first structure of each outpost city is checked for the outpost_harvest
				// subtype.
				Structure outpostCitadel = structures[0];
				if (outpostCitadel.Subtype.Equals("outpost_harvest"))
				{
					if (listOfPlacedStructures == null)
					{
						listOfPlacedStructures = new List<Structure>();
					}
					listOfPlacedStructures.Add(outpostCitadel);
				}
			}
		} else
		{
			// An unlisted currency type is logged and contributes 0.
			LogUtils.Log("The currency type didn't match a valid structure!");
			return 0;
		}

		if (!requiredCurrencyType.Equals(CurrencyType.Neutronium))
		{
			listOfHqStructures = city.GetStructureListByBuildingType(StructureType.Headquarters);
		}

		// Concat lists if we have both.
		if (listOfPlacedStructures != null && listOfHqStructures != null)
		{
			listOfAllStructures = listOfPlacedStructures.Concat(listOfHqStructures).ToList();
		}
		else if (listOfPlacedStructures != null)
		{
			listOfAllStructures = listOfPlacedStructures;
		}
		else
		{
			listOfAllStructures = listOfHqStructures;
		}

		// This is null only for Neutronium when no outpost qualifies.
		if (listOfAllStructures == null)
		{
			return 0;
		}

		for (int i = 0; i < listOfAllStructures.Count; i++)
		{
			Structure structure = listOfAllStructures[i];
			StructureLevel structureLevel = (StructureLevel)structure.GetCurrentLevel();
			List<Currency> resources = structureLevel.GeneratedResources;
			// Structures whose current level generates nothing are skipped.
			if (resources == null || resources.Count == 0)
			{
                continue;
            }

			// Currently structures can't generate more than one kind of resource.
			// In order to not break it, I use first element directly in list.
			long resourcesPerMinute = resources[0].Quantity;

			long resourcesPerClientCalc = resourcesPerMinute * 60;

			totalResoucesPerMinute += resourcesPerClientCalc;
		}

		return totalResoucesPerMinute;
	}

	public static Structure GetStructure( City city, Structure structure )
	{
		List<Structure> cityStructures = city.GetStructures();

		for( int i = 0; i < cityStructures.Count; i++ )
		{
			Structure cityStructure = cityStructures[ i ];

			// Structures are matched by slot subtype and position; the first match wins, and null
			// means there is none.
			if( cityStructure.Slot.Subtype == structure.Slot.Subtype && cityStructure.Position == structure.Position )
			{
				return cityStructure;
			}
		}

		return null;
	}

	public static Structure GetHighestLevelStructure(City city, StructureType structureType)
	{
		Structure highestLevelStructure = null;

		List<Structure> structures = city.GetStructures();
		for (int i = 0; i < structures.Count; i++)
		{
			Structure structure = structures[i];

			if (structure.StructureType != structureType)
			{
				continue;
			}

			// The strict comparison keeps the earlier structure when levels tie. The result is
			// null if none of this type exists.
			if(highestLevelStructure == null || structure.GetLevel() > highestLevelStructure.GetLevel())
			{
				highestLevelStructure = structure;
			}
		}
		return highestLevelStructure;
	}

	/// <summary>
	/// Returns the first structure in the home city that is upgrading, or null when none is.
	/// </summary>
	public static Structure GetCurrentlyUpgradingBuilding()
	{
		City city = Player.GetCurrentHome();
		List<Structure> structures = city.GetStructures();
		foreach (Structure structure in structures)
		{
			if (structure.IsUpgrading() == true)
			{
				return structure;
			}
		}
		return null;
	}
}
