/*
 * Holds one blocked-player record read from JSON: OnParseKey fills the four fields key by key,
 * DoClone copies them into a new mold, and Convert turns the mold into a BlockedPlayer through the
 * explicit operator.
 */
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data.Json
{
	public class BlockedPlayerMold : JsonGameMold
	{
		public long target;
		
		public long blocked_ts;
		
		public int _target_icon;
		
		public string _target_name;
		
		public BlockedPlayerMold() : base("blocked_player"){}
		
		public override JsonGameMold CloneNew()
		{ 
			return new BlockedPlayerMold();
		}
		
		protected override object DoClone()
		{
			return new BlockedPlayerMold
			{
				target = target,
				blocked_ts = blocked_ts,
				_target_icon = _target_icon,
				_target_name = _target_name
			};
		}
		
		public override GameData Convert()
		{
			return (BlockedPlayer)this;
		}
		
		/// <summary>
		/// A null mold yields null, so any caller that casts a null reference gets null instead of
		/// a BlockedPlayer built from nothing.
		/// </summary>
		public static explicit operator BlockedPlayer(BlockedPlayerMold mold)
		{
			if(mold==null) return null;
			return new BlockedPlayer(mold);
		}
		
		protected override void OnParseKey(string key, LitJson.JsonData value)
		{
			switch(key)
			{
				case "target": target = value.GetLong(); break;
				case "blocked_ts": blocked_ts = value.GetLong(false); break;
				case "_target_icon": _target_icon = value.GetInt(false); break;
				case "_target_name": _target_name = value.GetString(false); break;
			}
		}
	}
}
