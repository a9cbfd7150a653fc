using System;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Http.Common;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Loading.Response;
using LitJson;

namespace BelsaNex.ClientUnity.Loading.Process
{
	/// <summary>
	/// Asks the server for the current versions: posts the client version and platform to
	/// "/version" and keeps the answer's data files and links in the state. A server that refuses
	/// the client version answers an error, which the response handler turns into a desync.
	/// </summary>
	public class RetrieveVersionProcess : AbstractLoadingProcess
	{
		public const string VersionPath = "/version";

		private LoadingStateData state;
		private HttpRequestData request;

		public override void Execute(LoadingStateData state)
		{
			this.state = state;
			IGameManager gameManager = state.loadingManager.GetGameManager();
			IGameInformationProvider provider = gameManager.GetGameInformationProvider();

			HttpPostParamBuilder form = new HttpPostParamBuilder();
			form.AddParam("version", provider.GetServerEnvironment().GetClientVersion());
			form.AddParam("platform", provider.GetPlatform());

			request = LoadingUtils.SendServerRequest(gameManager, VersionPath, form, OnResponse);
			if (request == null)
			{
				Abort();
			}
		}

		private void OnResponse(object sender, EventArgs e)
		{
			// An aborted request answers to nobody.
			if (request == null || sender != request)
			{
				return;
			}

			request = null;
			JsonData json = LoadingUtils.ReadSuccessResponse(state.loadingManager.GetGameManager(), e);
			if (json == null)
			{
				Abort();
				return;
			}

			state.SetVersionResponse(new HttpVersionResponse(json));
			Complete();
		}

		public override void Abort()
		{
			if (request != null)
			{
				request.ResponseEvent -= OnResponse;
				request = null;
			}

			base.Abort();
		}

		public override int GetMaxRetries()
		{
			return 3;
		}

		public override LoadingState GetState()
		{
			return LoadingState.Version;
		}
	}
}
