/*
 * Groups a player's challenges into past, active and future arrays of ChallengeMold, each parsed
 * from the JSON key of the same name, and converts the group to a PlayerChallenges. DoClone shares
 * the three arrays with the copy rather than duplicating them.
 */
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data.Json
{
	public class PlayerChallengesMold : JsonGameMold
	{
		public ChallengeMold[] past;
		
		public ChallengeMold[] active;
		
		public ChallengeMold[] future;

	    public PlayerChallengesMold() : base("_challenges")
	    {
	    }

	    public override JsonGameMold CloneNew()
	    {
	        return new PlayerChallengesMold();
	    }

	    public override GameData Convert()
	    {
	        return (PlayerChallenges) this;
	    }

	    public static explicit operator PlayerChallenges(PlayerChallengesMold mold)
	    {
	        if(mold == null) return null;
	        return new PlayerChallenges(mold);
	    }

	    protected override object DoClone()
	    {
	        return new PlayerChallengesMold
	               {
	                   past = this.past,
	                   active = this.active,
	                   future = this.future
	               };
	    }

	    /// <summary>
	    /// A key absent from the JSON leaves its array at its prior value, which on a newly built
	    /// mold is null, so past, active or future may each be null after parsing.
	    /// </summary>
	    protected override void OnParseKey(string key, LitJson.JsonData value)
		{
			switch(key)
			{
			    case "past": past = value.ParseBaseObjectArray<ChallengeMold>(isMold); break;
			    case "active": active = value.ParseBaseObjectArray<ChallengeMold>(isMold); break;
			    case "future": future = value.ParseBaseObjectArray<ChallengeMold>(isMold); break;
			}
		}
	}
}
