/*
 * Describes a mission category read from a MissionCategoryMold: its display name, a quantity, and
 * whether an alliance is required. Mission uses the category's Subtype to build its instant-finish
 * stat name.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using Darkzone.Game.Data.Json;


namespace Darkzone.Game.Data
{
	public class MissionCategory: GameData, INameable
	{
		public MissionCategory( string type, string subtype ) : base( type, subtype ) {}

		public MissionCategory( MissionCategoryMold categoryData ) : this( categoryData.type, categoryData.subtype )
		{
			Name = categoryData.name;
			Quantity = categoryData.quantity;
			RequireAlliance = categoryData.require_alliance;
		}

		#region Properties

		public string Name { get; set; }
		public int Quantity { get; set; }
		public bool RequireAlliance { get; set; }

		#endregion
		#region INameable

		public string GetName()
		{
			return Name;
		}

		#endregion
	}
}
