using System;
using System.Collections.Generic;

/// <summary>
/// The operations window of the HUD. Its skills are the researches of the operations tree; those
/// whose level grants buffs can be activated and then cool down.
/// </summary>
public class OperationsPanel : WindowPanel
{
	public const string OperationsSubtypePrefix = "operations_";

	public static readonly List<ResearchType> OperationsSkills = GetOperationsSkills();

	public override bool BlockInput()
	{
		return true;
	}

	private static List<ResearchType> GetOperationsSkills()
	{
		List<ResearchType> skills = new List<ResearchType>();
		foreach (ResearchType researchType in Enum.GetValues(typeof(ResearchType)))
		{
			if (researchType.ToString().StartsWith(OperationsSubtypePrefix, StringComparison.Ordinal))
			{
				skills.Add(researchType);
			}
		}
		return skills;
	}
}
