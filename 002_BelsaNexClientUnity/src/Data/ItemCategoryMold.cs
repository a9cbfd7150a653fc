/*
 * A named item category with one name field, created under the type key "item_category".
 * OnParseKey fills it, DoClone copies it, and GetName returns it for INameable.
 */
using System;
using BelsaNex.ClientUnity;
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;
namespace BelsaNex.ClientUnity.Data
{
	public partial class ItemCategoryMold : JsonGameMold, INameable
	{
		public System.String name;
		public ItemCategoryMold()
		: base("item_category")
		{
		}
		public override JsonGameMold CloneNew()
		{
			return new ItemCategoryMold();
		}

		protected override object DoClone()
		{
			return new ItemCategoryMold()
			{
		 name = this.name
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
		{
			switch(key)
			{
				case "name":
				{
					name = (string) value;
					break;
				}
			}
		}

		/// <summary>
		/// Returns null when no "name" key was parsed.
		/// </summary>
		public String GetName()
		{
			return name;
		}
	}
}
