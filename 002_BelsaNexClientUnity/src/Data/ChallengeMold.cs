/*
 * Describes one challenge: its uid, realm, start and end timestamps, flags, group, and nested
 * arrays of brackets, position bonuses and purchases. OnParseKey assigns scalar fields directly.
 * It passes each nested array to ParseBaseObjectArray with the same mold manager and isMold flag,
 * so child molds are built the same way as this one. GetName exposes name through INameable.
 */
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace BelsaNex.ClientUnity.Data
{
	public class ChallengeMold : JsonGameMold, INameable
	{
		public long uid;
		public string name;
		public long realm;
		public long start_ts;
		public long end_ts;
		public bool processed;
		public bool require_alliance;
		public int point_source;
		public int group;
		public ChallengeBracketMold[] brackets;
		public ChallengePositionBonusMold[] position_bonuses;
		public PurchaseMold[] purchases;

		public ChallengeMold() : base("challenge") {}

		public override JsonGameMold CloneNew() { return new ChallengeMold(); }

		/// <summary>
		/// The three arrays are copied by reference, so a clone shares brackets, position_bonuses
		/// and purchases with its source. Replace an array rather than editing its elements if the
		/// two must differ.
		/// </summary>
		protected override object DoClone() {
			return new ChallengeMold {
				uid = this.uid,
				name = this.name,
				realm = this.realm,
				start_ts = this.start_ts,
				end_ts = this.end_ts,
				processed = this.processed,
				require_alliance = this.require_alliance,
				point_source = this.point_source,
				group = this.group,
				brackets = this.brackets,
				position_bonuses = this.position_bonuses,
				purchases = this.purchases
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "uid":
				this.uid = value.GetLong(); break;
			case "name":
				// The direct string cast throws InvalidCastException if the JSON name is not a
				// string.
				this.name = (string)value; break;
			case "realm":
				this.realm = value.GetLong(false); break;
			case "start_ts":
				this.start_ts = value.GetLong(false); break;
			case "end_ts":
				this.end_ts = value.GetLong(false); break;
			case "processed":
				this.processed = (bool)value; break;
			case "require_alliance":
				this.require_alliance = (bool)value; break;
			case "point_source":
				this.point_source = (int)value; break;
			case "group":
				this.group = (int)value; break;
			case "brackets":
				this.brackets = value.ParseBaseObjectArray<ChallengeBracketMold>(moldManager, isMold); break;
			case "position_bonuses":
				this.position_bonuses = value.ParseBaseObjectArray<ChallengePositionBonusMold>(moldManager, isMold); break;
			case "purchases":
				this.purchases = value.ParseBaseObjectArray<PurchaseMold>(moldManager, isMold); break;
			}
		}

		/// <summary>
		/// Returns the raw field, which stays null when no "name" key was parsed.
		/// </summary>
		public string GetName() { return this.name; }
	}
}
