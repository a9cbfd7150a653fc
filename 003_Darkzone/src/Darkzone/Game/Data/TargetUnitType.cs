/*
 * Game data holding a type, a subtype and a target subtype, built from strings or from a JSON
 * mold.
 */
namespace Darkzone.Game.Data
{
	public class TargetUnitType : BelsaNex.ClientUnity.Data.GameData
	{
		public TargetUnitType(string type, string subtype) : base(type, subtype)
		{
		}
		
		/// <summary>
		/// Only this constructor sets TargetSubtype; the two-string constructor leaves it null.
		/// </summary>
		public TargetUnitType(Json.TargetUnitTypeMold mold) : this(mold.type, mold.subtype)
		{
			TargetSubtype = mold.target_subtype;
		}

		/// <summary>
		/// The target subtype.
		/// </summary>
		public string TargetSubtype { get; set; }
	}
}
