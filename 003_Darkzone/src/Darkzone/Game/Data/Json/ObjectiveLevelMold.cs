/*
 * Describes one level of an objective: a nested reward mold, a power value and an array of
 * requirement molds, all parsed from JSON and converted into an ObjectiveLevel. ObjectiveMold
 * parses arrays of these under its levels key.
 */
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data.Json
{
	public class ObjectiveLevelMold : JsonGameMold
	{
		public RewardMold reward;
		
		public long power;
		
		public RequirementMold[] requirements;
		
		public ObjectiveLevelMold() : base("objective_level"){}
		
		public override JsonGameMold CloneNew()
		{ 
			return new ObjectiveLevelMold();
		}
		
		/// <summary>
		/// reward and requirements are copied by reference, so the clone shares them with the
		/// original.
		/// </summary>
		protected override object DoClone()
		{
			return new ObjectiveLevelMold
			{
				reward = reward,
				power = power,
				requirements = requirements
			};
		}
		
		public override GameData Convert()
		{
			return (ObjectiveLevel)this;
		}
		
		public static explicit operator ObjectiveLevel(ObjectiveLevelMold mold)
		{
			if(mold==null) return null;
			return new ObjectiveLevel(mold);
		}
		
		protected override void OnParseKey(string key, LitJson.JsonData value)
		{
			switch(key)
			{
				case "reward": reward = value.ParseBaseObject<RewardMold>(isMold); break;
				case "power": power = value.GetLong(); break;
				// The current requirements array is passed to the parser along with isMold, unlike
				// the reward, which is parsed from the flag alone.
				case "requirements": requirements = value.ParseBaseObjectArray<RequirementMold>(requirements, isMold); break;
			}
		}
	}
}
