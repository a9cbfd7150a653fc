// Stand-in for GooglePlayGames.PlayGamesPlatform of the Google Play Games plug-in: a server auth code
// is given only to the local user signed in through Social (setting SDK_LOCAL_USER); it is "local:"
// and that user's id, so the server stand-in can tell who signed in. Nothing reaches the network.
using System;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		/// <summary>Unity's social calls already answer through the local platform (see Social), which stands for this one.</summary>
		public static PlayGamesPlatform Activate()
		{
			return Instance;
		}

		public void GetAnotherServerAuthCode(bool reAuthenticate, Action<string> callback)
		{
			if (!Social.localUser.authenticated && reAuthenticate)
			{
				Social.localUser.Authenticate(null);
			}
			callback?.Invoke(Social.localUser.authenticated ? "local:" + Social.localUser.id : null);
		}
	}
}
