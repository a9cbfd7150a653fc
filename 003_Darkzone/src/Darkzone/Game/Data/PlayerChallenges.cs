/*
 * Splits a challenges mold into past, active and future lists, each created with a capacity taken
 * from GetSafeArrayDimension(0) of its array and then filled by CopyArrayToList.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Utility;
using System.Collections.Generic;
using UnityEngine;

namespace Darkzone.Game.Data
{
	public class PlayerChallenges : GameData
	{
		public List<Challenge> pastChallenges;
		public List<Challenge> activeChallenges;
		public List<Challenge> futureChallenges;

		public PlayerChallenges(Darkzone.Game.Data.Json.PlayerChallengesMold mold)
			: base(mold.type, mold.subtype)
		{
			// The capacity only reserves space; each list stays empty until the copies below fill
			// it.
			this.pastChallenges = new List<Challenge>(mold.past.GetSafeArrayDimension(0));
			this.activeChallenges = new List<Challenge>(mold.active.GetSafeArrayDimension(0));
			this.futureChallenges = new List<Challenge>(mold.future.GetSafeArrayDimension(0));

			// past
			CopyArrayToList(mold.past, this.pastChallenges);

			// active
			CopyArrayToList(mold.active, this.activeChallenges);

			// future
			CopyArrayToList(mold.future, this.futureChallenges);
		}

	}
}
