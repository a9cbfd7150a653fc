using UnityEngine.StandIn;

namespace Darkzone.Tests.Account
{
	/// <summary>
	/// The game started, with the ad SDK's object and the ad manager beside it, which the SDK keeps across
	/// scenes (made again here while the stand-in's is lost with the first scene).
	/// </summary>
	public class AccountGameFixture : Start.GameStartFixture
	{
		public AccountGameFixture()
		{
			if (IronSourceEvents.Instance == null)
				Host.CreateSceneObject("IronSourceEvents", typeof(IronSourceEvents), typeof(SupersonicManager));
		}
	}
}
