/*
 * Holds an immutable slot identity of type and position. The subtype string is derived once from
 * the type through EnumUtils.GetSlotKey in the constructor and then returned as stored.
 */
using MeltaTro.Data;

public class SlotIdentifier : ISlotIdentifier
{
    private readonly SlotType slotType;
    private readonly int slotPosition;
    private readonly string slotSubtype;

    public SlotIdentifier( SlotType slotType, int slotPosition )
    {
        this.slotType = slotType;
        this.slotPosition = slotPosition;
        this.slotSubtype = EnumUtils.GetSlotKey( slotType );
    }

    public SlotType GetSlotType()
    {
        return slotType;
    }

    public int GetSlotPosition()
    {
        return slotPosition;
    }

    public string GetSlotSubtype()
    {
        return slotSubtype;
    }
}
