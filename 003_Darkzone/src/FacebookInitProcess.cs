using BelsaNex.ClientUnity.Loading;
using Facebook.Unity;

/// <summary>
/// Starts the Facebook SDK during loading and reports the app as activated. The game also runs
/// without Facebook, so a failed start still lets the loading go on.
/// </summary>
public class FacebookInitProcess : ISDKInitProcess
{
	public event LoadEventComplete LoadingComplete;
	public event LoadEventAborted LoadingAborted;

	private bool aborted;

	public void Execute(LoadingStateData state)
	{
		aborted = false;
		if (FB.IsInitialized)
		{
			OnInitComplete();
		}
		else
		{
			FB.Init(OnInitComplete);
		}
	}

	private void OnInitComplete()
	{
		if (aborted)
		{
			return;
		}
		if (FB.IsInitialized)
		{
			FB.ActivateApp();
		}
		else
		{
			LogUtils.LogWarning("Facebook SDK failed to initialise");
		}
		if (LoadingComplete != null)
		{
			LoadingComplete(null);
		}
	}

	public void Abort()
	{
		aborted = true;
		if (LoadingAborted != null)
		{
			LoadingAborted(false);
		}
	}
}
