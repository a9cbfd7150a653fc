/*
 * Identifies a slot by type, position and subtype string.
 */
using MeltaTro.Data;

public interface ISlotIdentifier
{
    SlotType GetSlotType();
    int GetSlotPosition();
    string GetSlotSubtype();
}
