/*
 * Works as one loading step, with the request field as the shared state. Execute sends the request
 * and keeps it. OnResponse finishes the step only when the answer comes from that kept request.
 * Abort removes the handler. Setting the field to null before the answer is read means a later
 * abort or a repeated answer changes nothing.
 */
using System;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Http.Common;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Core;
using LitJson;

namespace BelsaNex.ClientUnity.Loading.Process
{
	/// <summary>
	/// Fetches the server config: posts the client version and platform to "/config" and gives the
	/// answer's data object, as a ServerConfig, to the state and the game session.
	/// </summary>
	public class RetrieveConfigProcess : AbstractLoadingProcess
	{
		public const string ConfigPath = "/config";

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

			request = LoadingUtils.SendServerRequest(gameManager, ConfigPath, form, OnResponse);
			// A null request means nothing was sent, so the step aborts at once instead of waiting
			// for an answer that cannot come.
			if (request == null)
			{
				Abort();
			}
		}

		private void OnResponse(object sender, EventArgs e)
		{
			// An answer from a request this step no longer holds, after an abort or after the step
			// already finished, is ignored by comparing the sender.
			if (request == null || sender != request)
			{
				return;
			}

			request = null;
			IGameManager gameManager = state.loadingManager.GetGameManager();
			JsonData data = LoadingUtils.ReadSuccessResponse(gameManager, e).Get("data");
			// A missing data field, or one that is not a JSON object, aborts the step, so no
			// ServerConfig is built from partial data.
			if (data == null || !data.IsObject)
			{
				Abort();
				return;
			}

			ServerConfig config = new ServerConfig(data);
			state.SetConfig(config);
			// The state always gets the config; the session gets it only when one exists yet.
			IGameSession session = gameManager.GetGameSession();
			if (session != null)
			{
				session.SetServerConfig(config);
			}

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
			return LoadingState.Config;
		}
	}
}
