/*
 * Three asset quality levels; Standard is another name for Low's value.
 */
namespace AssetBundles
{
	public enum AssetQuality
	{
		Low,
		Medium,
		High,
		Standard = Low
	}
}
