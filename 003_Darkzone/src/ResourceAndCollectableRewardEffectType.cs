/// <summary>
/// The shard reward effects, one small and one large.
/// </summary>
public enum ResourceAndCollectableRewardEffectType
{
	ShardsSmall,
	ShardsLarge
}
