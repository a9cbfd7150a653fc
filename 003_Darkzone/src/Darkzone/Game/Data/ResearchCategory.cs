/*
 * Wraps a research category mold, keeping only its name, which GetName returns for INameable.
 */
using BelsaNex.ClientUnity.Data;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace Darkzone.Game.Data
{
	public class ResearchCategory : GameData, INameable
	{
		public ResearchCategory(ResearchCategoryMold category) : base(category.type, category.subtype)
		{
			this.Name = category.name;
		}

		public string Name { get; set; }

		public string GetName()
		{
			return this.Name;
		}
	}
}
