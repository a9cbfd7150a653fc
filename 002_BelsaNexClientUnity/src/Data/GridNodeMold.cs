/*
 * Stores one grid coordinate pair, x and y, parsed from JSON under the type key "grid_node".
 * CloneNew gives (0, 0), and DoClone copies both values.
 */
using System;
using BelsaNex.ClientUnity;
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;
namespace BelsaNex.ClientUnity.Data
{
public partial class GridNodeMold : JsonGameMold
	{
		public System.Int32 x;
		public System.Int32 y;

		public GridNodeMold()
		: base("grid_node")
		{
		}

		public override JsonGameMold CloneNew()
		{
			return new GridNodeMold();
		}

		protected override object DoClone()
		{
			return new GridNodeMold()
			{
		 x = this.x, y = this.y
			};
		}

		/// <summary>
		/// x and y use explicit int casts. An absent key leaves that coordinate at 0.
		/// </summary>
		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
		{
			switch(key)
			{
				case "x":
				{
					x = (int) value;
					break;
				}
				case "y":
				{
					y = (int) value;
					break;
				}
			}
		}
	}
}
