// Stand-in for Facebook.Unity.AccessToken: the token of the local user signed in through FB.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		/// <summary>"local:" and the local user's id, so the server stand-in can tell who signed in.</summary>
		public string TokenString { get; private set; }
		public string UserId { get; private set; }
		public IEnumerable<string> Permissions { get; private set; }

		internal AccessToken(string userId, IEnumerable<string> permissions)
		{
			UserId = userId;
			TokenString = "local:" + userId;
			Permissions = new List<string>(permissions);
		}
	}
}
