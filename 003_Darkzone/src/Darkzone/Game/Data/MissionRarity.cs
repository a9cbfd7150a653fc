/*
 * Describes a mission rarity read from a MissionRarityMold. It holds a display name and an integer
 * weight, and GetName returns that name for INameable.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
	public class MissionRarity: GameData, INameable
	{
		public MissionRarity( string type, string subtype ) : base( type, subtype ) {}
		public MissionRarity( MissionRarityMold rarityData ) : this( rarityData.type, rarityData.subtype )
		{
			Name = rarityData.name;
			Weight = rarityData.weight;
		}

		#region Properties

		public string Name { get; set; }
		public int Weight { get; set; }

		#endregion
		#region INameable

		public string GetName()
		{
			return Name;
		}

		#endregion
	}
}
