/*
 * Immutable thresholds: the memory needed for MD and HD quality and the screen width and height HD
 * requires.
 */
namespace AssetBundles
{
	public class QualityRequirements
	{
		public readonly long mdMemoryRequirement;
		public readonly long hdMemoryRequirement;
		public readonly int hdScreenWidth;
		public readonly int hdScreenHeight;

		public QualityRequirements(long mdMemoryRequirement, long hdMemoryRequirement, int hdScreenWidth, int hdScreenHeight)
		{
			this.mdMemoryRequirement = mdMemoryRequirement;
			this.hdMemoryRequirement = hdMemoryRequirement;
			this.hdScreenWidth = hdScreenWidth;
			this.hdScreenHeight = hdScreenHeight;
		}
	}
}
