/*
 * Wraps a RaceMold record as GameData with a display name, built either by the mold constructor or
 * by an explicit cast.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data
{
    public class Race : GameData, INameable
    {
        public Race(string type, string subtype) : base(type, subtype) {}

        public Race(RaceMold mold) : this(mold.type, mold.subtype)
        {
            Name = mold.name;
        }

        public string Name { get; set; }

		/// <summary>
		/// Casting a null mold gives null, while the mold constructor would throw because it reads
		/// the mold's fields directly.
		/// </summary>
		public static explicit operator Race(RaceMold mold)
		{
		    return mold == null ? null : new Race(mold);
		}
        public string GetName() {
            return Name;
        }
    }
}
