/*
 * Records one ranked position in a challenge: its points, its position, the time it was reached
 * and whether it was collected. The challenge field holds the challenge as a long value. Every
 * field is a number or a bool, so DoClone gives a fully separate copy.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
	public class ChallengePositionMold : JsonGameMold
	{
		public long points;
		public int position;
		public long challenge;
		public long position_ts;
		public bool collected;

		public ChallengePositionMold() : base("challenge_position") {}

		public override JsonGameMold CloneNew() { return new ChallengePositionMold(); }

		protected override object DoClone() {
			return new ChallengePositionMold {
				points = this.points,
				position = this.position,
				challenge = this.challenge,
				position_ts = this.position_ts,
				collected = this.collected
			};
		}

		/// <summary>
		/// A key missing from the JSON leaves its field at the default; for example, position stays
		/// 0 and collected stays false.
		/// </summary>
		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "points":
				this.points = value.GetLong(); break;
			case "position":
				this.position = value.GetInt(false); break;
			case "challenge":
				this.challenge = value.GetLong(false); break;
			case "position_ts":
				this.position_ts = value.GetLong(false); break;
			case "collected":
				this.collected = value.GetBoolean(); break;
			}
		}
	}
}
