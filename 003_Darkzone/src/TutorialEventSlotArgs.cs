using MeltaTro.Data;

/// <summary>
/// A city slot was selected or unselected.
/// </summary>
public class TutorialEventSlotArgs : TutorialEventArgs
{
	public readonly SlotType slotType;
	public readonly int slotPosition;
	public readonly bool isSelected;

	public TutorialEventSlotArgs(SlotType slotType, int slotPosition, bool isSelected) : base(TutorialEventType.Slot)
	{
		this.slotType = slotType;
		this.slotPosition = slotPosition;
		this.isSelected = isSelected;
	}

	/// <summary>
	/// True when a slot of this type was selected, at any position.
	/// </summary>
	public bool Validate(SlotType type)
	{
		return slotType == type && isSelected;
	}

	public bool Validate(SlotType type, bool selected)
	{
		return slotType == type && isSelected == selected;
	}

	public bool Validate(SlotType type, int position, bool selected)
	{
		return slotType == type && slotPosition == position && isSelected == selected;
	}
}
