/*
 * Lookup helpers over lists of structure allowances. GetAll keeps the allowances whose target
 * subtype maps, through EnumUtils, to the requested slot type. GetByStructure returns the first
 * allowance that targets a given structure subtype.
 */
using System.Collections.Generic;
using MeltaTro.Data;

public static class StructureExtensions {
    /// <summary>
    /// Builds a new list and leaves the input unchanged; when nothing matches, the result is empty
    /// rather than null.
    /// </summary>
    public static List<StructureAllowance> GetAll(this List<StructureAllowance> structureAllowances, SlotType slotType)
    {
        List<StructureAllowance> outputList = new List<StructureAllowance>();

        for (int i = 0; i < structureAllowances.Count; ++i)
        {
            StructureAllowance structureAllowance = structureAllowances[i];
            string targetSubType = structureAllowance.TargetSubtype;
            StructureType structureType = EnumUtils.GetStructureType(targetSubType);
            SlotType targetSlotType = EnumUtils.GetStructureSlotType(structureType);
            if (slotType == targetSlotType)
            {
                outputList.Add(structureAllowance);
            }
        }

        return outputList;
    }

    public static StructureAllowance GetByStructure(this List<StructureAllowance> structureAllowances, string structureSubtype) {
        if (structureSubtype == null) {
            // A null subtype throws explicitly instead of matching anything. When no allowance
            // targets the subtype, the method returns null.
            throw new System.NullReferenceException("Subtype cannot be null.");
        }

        for (int i = 0; i < structureAllowances.Count; ++i) {
            StructureAllowance structureAllowance = structureAllowances[i];
            if (structureSubtype.Equals(structureAllowance.TargetSubtype)) {
                return structureAllowance;
            }
        }

        return null;
    }
}
