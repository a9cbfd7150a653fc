/*
 * A named category record with a single name field, created under the type key
 * "drone_mission_category". OnParseKey fills name, DoClone copies it, and GetName exposes it
 * through INameable.
 */
using System;
using BelsaNex.ClientUnity;
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;
namespace BelsaNex.ClientUnity.Data
{
	public partial class DroneMissionCategoryMold : JsonGameMold, INameable
	{
		public System.String name;
		public DroneMissionCategoryMold()
		: base("drone_mission_category")
		{
		}
		public override JsonGameMold CloneNew()
		{
			return new DroneMissionCategoryMold();
		}

		protected override object DoClone()
		{
			return new DroneMissionCategoryMold()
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
		/// Returns the parsed name, or null if no "name" key was seen.
		/// </summary>
		public String GetName()
		{
			return name;
		}
	}
}
