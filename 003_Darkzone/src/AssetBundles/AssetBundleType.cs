namespace AssetBundles
{
	/// <summary>
	/// The asset bundle sets; AssetBundleManager keeps a sub-manager for each.
	/// </summary>
	public enum AssetBundleType
	{
		Static,
		Dynamic
	}
}
