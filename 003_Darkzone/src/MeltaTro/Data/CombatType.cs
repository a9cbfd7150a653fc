using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
	public class CombatType : GameData
	{
		#region Core

		//-----------------------------------------------------------------------------------
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="type">the type of combat mechanic.</param>
		/// <param name="subtype">the subtype of the combat mechanic.</param>
		public CombatType(string type, string subtype)
			: base(type, subtype)
		{
		}

		//-----------------------------------------------------------------------------------
		/// <summary>
		/// constructor using a mold
		/// </summary>
		public CombatType(CombatTypeMold mold)
			: this(mold.type, mold.subtype)
		{
			// Only the mold path sets Name; the two-argument constructor leaves it null.
			this.Name = mold.name;
		}

		#endregion

		#region Properties

		//-----------------------------------------------------------------------------------
		public string Name { get; set; }
		#endregion

		//-----------------------------------------------------------------------------------
		public static explicit operator CombatType(CombatTypeMold mold)
		{
			// Casting to object makes this a plain reference check that ignores any == overload on
			// the mold; a null mold yields null instead of throwing when the constructor reads
			// mold.type.
			return (object)mold == null ? null : new CombatType(mold);
		}
	}
}
