using BelsaNex.ClientUnity.Loading;

/// <summary>
/// Checks that the Steam client is running for the Steam build; the game runs without it, so the
/// loading goes on either way.
/// </summary>
public class SteamInitProcess : ISDKInitProcess
{
	public event LoadEventComplete LoadingComplete;
	public event LoadEventAborted LoadingAborted;

	public void Execute(LoadingStateData state)
	{
		if (!SteamManager.Initialized)
		{
			LogUtils.Log("Steam is not running");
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
