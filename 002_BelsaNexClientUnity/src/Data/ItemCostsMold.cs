/*
 * Pairs a costs array with a requirements array under the type key "item_costs". Each array is
 * parsed from its own JSON key through ParseBaseObjectArray.
 */
using BelsaNex.ClientUnity;
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;
namespace BelsaNex.ClientUnity.Data
{
public partial class ItemCostsMold : JsonGameMold
	{
		public CostMold[] costs;
		public RequirementMold[] requirements;

		public ItemCostsMold()
		: base("item_costs")
		{
		}

		public override JsonGameMold CloneNew()
		{
			return new ItemCostsMold();
		}

		protected override object DoClone()
		{
			// Shallow copy: both arrays are shared with the source, and a null array stays null in
			// the copy.
			return new ItemCostsMold()
			{
		 costs = this.costs, requirements = this.requirements
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
		{
			switch(key)
			{
				case "costs":
				{
					costs = value.ParseBaseObjectArray<CostMold>(moldManager, isMold);
					break;
				}
				case "requirements":
				{
					requirements = value.ParseBaseObjectArray<RequirementMold>(moldManager, isMold);
					break;
				}
			}
		}
	}
}
