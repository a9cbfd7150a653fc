/*
 * Immutable slot identifier that holds a slot type and position. The subtype string is derived
 * once in the constructor from the type via EnumUtils.GetSlotKey, so all three getters only return
 * stored values.
 */
using MeltaTro.Data;

public class BaseSlotIdentifier : ISlotIdentifier
{
    private readonly SlotType slotType;
    private readonly int slotPosition;
    private readonly string slotSubtype;

    public BaseSlotIdentifier(SlotType slotType, int slotPosition)
    {
        this.slotType = slotType;
        this.slotPosition = slotPosition;

        slotSubtype = EnumUtils.GetSlotKey(slotType);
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
