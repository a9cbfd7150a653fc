/*
 * Holds a game mold, parsed from JSON, that records an alliance's control points and the
 * alliance's id, name, tag and icon. OnParseKey fills one field per recognised key. CloneNew
 * returns an empty instance, while DoClone copies all five fields.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
	public class AllianceControlMold : JsonGameMold
	{
		public int             points;
		public long            alliance;
		public string          _alliance_name;
		public string          _alliance_tag;
		public int             _alliance_icon;
		/// <summary>
		/// Registers this mold under the "alliance_control" type name with the base class.
		/// </summary>
		public AllianceControlMold() : base("alliance_control")
		{
		}
		#region Overrides
		public override JsonGameMold CloneNew()
		{
			return new AllianceControlMold();
		}

		protected override object DoClone()
		{
			return new AllianceControlMold
			{
				points = points,
				alliance = alliance,
				_alliance_name = _alliance_name,
				_alliance_tag = _alliance_tag,
				_alliance_icon = _alliance_icon
			};
		}

		#endregion

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
		{
			// Unrecognised keys match no case and are ignored, leaving their fields at the
			// defaults.
			switch (key)
			{
					case "points":
						points = (int)value;
						break;
				case "alliance":
					alliance = value.GetLong(false);
					break;
				case "_alliance_name":
					_alliance_name = value.GetString(false);
					break;
				case "_alliance_tag":
					_alliance_tag = value.GetString(false);
					break;
				case "_alliance_icon":
					_alliance_icon = value.GetInt();
					break;
			}
		}
	}
}
