/*
 * Wraps a research category mold as named game data. A null mold casts to null, and GetName
 * returns the copied name.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data {
	public class ResearchCategory : GameData, INameable {

		public string Name { get; set; }

		public ResearchCategory(ResearchCategoryMold category) : base(category.type, category.subtype) {
			this.Name = category.name;
		}
		
		public static explicit operator ResearchCategory(ResearchCategoryMold mold) {
			if(mold == null) {
				return null;
			}

			return new ResearchCategory(mold);
		}
		
		public string GetName() {
			return Name;
		}
	}
}
