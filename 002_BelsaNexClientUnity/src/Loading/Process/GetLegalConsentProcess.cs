/*
 * Holds loading until legal consent exists. A missing provider or consent already given completes
 * at once; otherwise the step subscribes to the provider's event and requests consent,
 * unsubscribing when consent arrives or the step aborts.
 */
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientUnity.Core;

namespace BelsaNex.ClientUnity.Loading.Process
{
	public class GetLegalConsentProcess : AbstractLoadingProcess
	{
		public override void Execute(LoadingStateData state)
		{
			ILegalConsentProvider provider = GameClient.GetManager().GetLegalConsentProvider();
			if (provider == null)
			{
				FrameworkLogger.Warning("No legal consent provider set, unable to request legal consent. Continuing...");
				Complete();
				return;
			}

			if (provider.HasLegalConsent())
			{
				Complete();
				return;
			}

			provider.LegalConsentProvided += OnLegalConsentProvided;
			provider.RequestConsent();
		}

		private void OnLegalConsentProvided()
		{
			// Detaching before Complete keeps a later consent event from completing this step
			// again.
			GameClient.GetManager().GetLegalConsentProvider().LegalConsentProvided -= OnLegalConsentProvided;
			Complete();
		}

		public override void Abort()
		{
			ILegalConsentProvider provider = GameClient.GetManager().GetLegalConsentProvider();
			if (provider != null)
			{
				provider.LegalConsentProvided -= OnLegalConsentProvided;
			}

			base.Abort();
		}

		public override LoadingState GetState()
		{
			return LoadingState.GetLegalConsent;
		}
	}
}
