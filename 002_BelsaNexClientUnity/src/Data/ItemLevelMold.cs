/*
 * Describes one item level with four arrays: requirements, costs, attributes and stats. OnParseKey
 * fills each from the JSON key of the same name using ParseBaseObjectArray and the mold manager.
 * DoClone copies the four references into a new ItemLevelMold.
 */
using BelsaNex.ClientUnity;
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;
namespace BelsaNex.ClientUnity.Data
{
public partial class ItemLevelMold : JsonGameMold
	{
		public RequirementMold[] requirements;
		public CostMold[] costs;
		public AttributeMold[] attributes;
		public StatMold[] stats;

		public ItemLevelMold()
		: base("item_level")
		{
		}

		public override JsonGameMold CloneNew()
		{
			return new ItemLevelMold();
		}

		protected override object DoClone()
		{
			return new ItemLevelMold()
			{
		 requirements = this.requirements, costs = this.costs, attributes = this.attributes, stats = this.stats
			};
		}

		/// <summary>
		/// Unrecognised keys are ignored, and any array whose key never appears stays null, so
		/// readers must check it before indexing.
		/// </summary>
		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
		{
			switch(key)
			{
				case "requirements":
				{
					requirements = value.ParseBaseObjectArray<RequirementMold>(moldManager, isMold);
					break;
				}
				case "costs":
				{
					costs = value.ParseBaseObjectArray<CostMold>(moldManager, isMold);
					break;
				}
				case "attributes":
				{
					attributes = value.ParseBaseObjectArray<AttributeMold>(moldManager, isMold);
					break;
				}
				case "stats":
				{
					stats = value.ParseBaseObjectArray<StatMold>(moldManager, isMold);
					break;
				}
			}
		}
	}
}
