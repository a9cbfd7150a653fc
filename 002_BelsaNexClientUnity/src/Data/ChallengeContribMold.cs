/*
 * Holds one player's contribution to a challenge: points, position, timestamps and claim state.
 * OnParseKey sets one field for each JSON key it recognises. Any other key is ignored, so a field
 * missing from the JSON keeps its initial value. DoClone builds a new instance with the same field
 * values.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
	public class ChallengeContribMold : JsonGameMold
	{
		public long points;
		public long position_points;
		public int core_level;
		public int point_source;
		public long challenge;
		public long owner;
		public long end_ts;
		public bool require_alliance;
		public int position;
		public long position_ts;
		public bool claimed_position;
		/// <summary>
		/// Starts at -1 rather than 0, so a record whose JSON has no claimed_tier stays -1 and can
		/// be told apart from any parsed value of 0 or above.
		/// </summary>
		public int claimed_tier = -1;

		public ChallengeContribMold() : base("challenge_contrib") {}

		public override JsonGameMold CloneNew() { return new ChallengeContribMold(); }

		/// <summary>
		/// Every field is a number or a bool, so the copy shares no state with the original.
		/// </summary>
		protected override object DoClone() {
			return new ChallengeContribMold {
				points = this.points,
				position_points = this.position_points,
				core_level = this.core_level,
				point_source = this.point_source,
				challenge = this.challenge,
				owner = this.owner,
				end_ts = this.end_ts,
				require_alliance = this.require_alliance,
				position = this.position,
				position_ts = this.position_ts,
				claimed_position = this.claimed_position,
				claimed_tier = this.claimed_tier
			};
		}

		/// <summary>
		/// The direct (int) and (bool) casts use LitJson's explicit conversions, which throw
		/// InvalidCastException when the JSON value holds a different type.
		/// </summary>
		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "points":
				this.points = value.GetLong(); break;
			case "position_points":
				this.position_points = value.GetLong(); break;
			case "core_level":
				this.core_level = (int)value; break;
			case "point_source":
				this.point_source = (int)value; break;
			case "challenge":
				this.challenge = value.GetLong(false); break;
			case "owner":
				this.owner = value.GetLong(false); break;
			case "end_ts":
				this.end_ts = value.GetLong(false); break;
			case "require_alliance":
				this.require_alliance = (bool)value; break;
			case "position":
				this.position = value.GetInt(false); break;
			case "position_ts":
				this.position_ts = value.GetLong(false); break;
			case "claimed_position":
				this.claimed_position = (bool)value; break;
			case "claimed_tier":
				this.claimed_tier = value.GetInt(false); break;
			}
		}
	}
}
