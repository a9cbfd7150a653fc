/// <summary>
/// Item rarity; the number is the rarity the game data gives, the index of TextUtils.raritiesArray.
/// </summary>
public enum RewardRarity
{
	RarityBasic,
	RarityUncommon,
	RarityRare,
	RarityEpic,
	RarityAugmented
}
