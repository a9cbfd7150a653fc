using BelsaNex.ClientUnity.Platform;

namespace BelsaNex.ClientUnity.Loading.Process
{
	/// <summary>
	/// Asks every platform provider of the game information to accept the loaded player with the
	/// platform's user; one refusal aborts the loading.
	/// </summary>
	public class ValidatePlatformProcess : AbstractLoadingProcess
	{
		public override void Execute(LoadingStateData state)
		{
			IPlatformProviderInformation information =
				state.loadingManager.GetGameManager().GetGameInformationProvider() as IPlatformProviderInformation;
			IPlatformProvider[] providers = information != null ? information.GetPlatformProviders() : null;

			if (providers != null)
			{
				foreach (IPlatformProvider provider in providers)
				{
					if (provider != null && !provider.ValidatePlatformId(state.GetPlatformUserData(), state.GetPlayer()))
					{
						LogUtils.LogError("Platform validation failed: " + provider.GetType().Name);
						Abort();
						return;
					}
				}
			}

			Complete();
		}

		public override LoadingState GetState()
		{
			return LoadingState.ValidatePlatform;
		}
	}
}
