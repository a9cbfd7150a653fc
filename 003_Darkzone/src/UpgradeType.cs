/// <summary>
/// The kinds of thing an upgrade timer belongs to.
/// </summary>
public enum UpgradeType
{
	Carrier,
	Research,
	Structure
}
