using BelsaNex.ClientUnity.Loading;
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Makes Google Play Games the social platform on Android; other platforms skip it.
/// </summary>
public class GooglePlayGamesInitProcess : ISDKInitProcess
{
	public event LoadEventComplete LoadingComplete;
	public event LoadEventAborted LoadingAborted;

	public void Execute(LoadingStateData state)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			PlayGamesPlatform.Activate();
		}
		if (LoadingComplete != null)
		{
			LoadingComplete(null);
		}
	}

	public void Abort()
	{
		if (LoadingAborted != null)
		{
			LoadingAborted(false);
		}
	}
}
