namespace MeltaTro.Data
{
	/// <summary>
	/// The kinds of building plot in a city. EnumUtils.GetSlotKey gives the server key of each.
	/// </summary>
	public enum SlotType
	{
		Headquarters,
		Turrets,
		Wall,
		Uplink,
		Factory,
		Barracks,
		Interior,
		Exterior,
		Airstrip,
		Network,
		Outpost,
		Shelter,
		Condenser,
		HeroArmory
	}
}
