/*
 * Brings the local data files up to the server's versions, keeping one download in flight at a
 * time. Execute loads the saved config, then StartPhase queues the files LoadingUtils lists.
 * DownloadNext sends the next request, and OnDownloaded stores the answer and calls DownloadNext
 * again. When the queue runs dry after the md5 pass, the list is built once more for the data
 * files. When it runs dry after the data files, the versions are saved and the process completes.
 * Any failed step aborts the process, which also unhooks the pending request.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Http.Common;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Config.Client;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Loading.Response;
using BelsaNex.ClientUnity.Utils;

namespace BelsaNex.ClientUnity.Loading.Process
{
	/// <summary>
	/// Downloads the data files that LoadingUtils finds out of date into the data store, one at a
	/// time. When md5 checking is on, the ".md5" files come first, so that a local file that no
	/// longer matches is fetched again, and each download must match its ".md5". A ".gz" file is
	/// unpacked beside itself as ".json". The config file then records the new versions.
	/// </summary>
	public class UpdateProcess : AbstractLoadingProcess
	{
		private LoadingStateData state;
		private IGameManager gameManager;
		private readonly Queue<Uri> downloads = new Queue<Uri>();
		private bool md5Phase;
		private Uri currentUri;
		/// <summary>
		/// The only download in flight. OnDownloaded ignores any sender that is not this request,
		/// so an answer arriving after Abort has cleared it does nothing.
		/// </summary>
		private HttpRequestData request;

		public override void Execute(LoadingStateData state)
		{
			this.state = state;
			gameManager = state.loadingManager.GetGameManager();
			if (state.GetVersionResponse() == null)
			{
				LogUtils.LogError("No version response to update from");
				Abort();
				return;
			}

			// With no saved config file every data file is fetched.
			if (gameManager.ConfigFile == null)
			{
				gameManager.ConfigFile = ConfigFile.Load(GetDataStorePath(ConfigFile.ConfigFileName));
			}

			// When md5 checking is on, this first pass queues only the ".md5" files, and
			// DownloadNext then starts the data-file pass.
			StartPhase(LoadingUtils.ValidateMd5Flag(state.GetConfig()));
		}

		private string GetDataStorePath(string fileName)
		{
			return gameManager.GetGameInformationProvider().GetDataStorePath(fileName);
		}

		private void StartPhase(bool md5)
		{
			md5Phase = md5;
			List<Uri> files = LoadingUtils.GetFilesToUpdate(state.GetVersionResponse(),
				gameManager.GetGameInformationProvider(), state.GetConfig(), gameManager.ConfigFile, md5);

			// Without a version there is nothing to compare against.
			if (files == null)
			{
				// Creates a config file with the default language, so later steps find one even
				// when Load gave none and nothing is fetched.
				if (gameManager.ConfigFile == null)
				{
					gameManager.ConfigFile = new ConfigFile { Language = LanguageContext.Instance.GetDefaultLanguageCode() };
				}

				Complete();
				return;
			}

			downloads.Clear();
			foreach (Uri file in files)
			{
				downloads.Enqueue(file);
			}

			DownloadNext();
		}

		private void DownloadNext()
		{
			if (downloads.Count == 0)
			{
				if (md5Phase)
				{
					// The list is built again only now, once the fresh md5 files are on disk for
					// LoadingUtils to compare against.
					StartPhase(false);
					return;
				}

				SaveVersions();
				Complete();
				return;
			}

			currentUri = downloads.Dequeue();
			// A null form is passed to SendRequest. A null request means nothing was sent and no
			// callback will come, so the process aborts here.
			request = LoadingUtils.SendRequest(gameManager, currentUri.AbsoluteUri, null, OnDownloaded);
			if (request == null)
			{
				Abort();
			}
		}

		private void OnDownloaded(object sender, EventArgs e)
		{
			if (request == null || sender != request)
			{
				return;
			}

			request = null;
			HttpEventArgs httpEvent = e as HttpEventArgs;
			if (httpEvent == null || httpEvent.response == null || httpEvent.response.Result != NetworkResult.Success
				|| httpEvent.response.Data == null)
			{
				LogUtils.LogError("Unable to download " + currentUri);
				Abort();
				return;
			}

			// The file is saved in the data store under the file name taken from its URI.
			string path = GetDataStorePath(FileUtils.GetFileNameFromUriString(currentUri.AbsoluteUri));
			if (path == null || !FileUtils.Save(httpEvent.response.Data, path))
			{
				Abort();
				return;
			}

			// Files from the md5 pass are only saved; they are neither checked nor unpacked.
			if (!md5Phase)
			{
				if (!LoadingUtils.ValidateMd5File(state.GetConfig(), path))
				{
					LogUtils.LogError("Downloaded file does not match its md5: " + currentUri);
					Abort();
					return;
				}

				// The md5 check runs on the saved download, before it is unpacked.
				if (!ZipUtils.ExtractGZipToJsonFile(path))
				{
					LogUtils.LogError("Unable to unpack " + path);
					Abort();
					return;
				}
			}

			DownloadNext();
		}

		private void SaveVersions()
		{
			HttpVersionResponse response = state.GetVersionResponse();
			// The config can still be null here when Load returned none and files were downloaded,
			// so one is made now.
			ConfigFile configFile = gameManager.ConfigFile ?? new ConfigFile { Language = LanguageContext.Instance.GetDefaultLanguageCode() };
			gameManager.ConfigFile = configFile;
			configFile.AppVersion = response.version;
			configFile.SchemaVersion = ConfigFile.GetJsonVersionString(response.schema);
			configFile.MoldVersion = ConfigFile.GetJsonVersionString(response.molds);
			configFile.LanguageVersion = ConfigFile.GetJsonVersionString(response.language);
			ConfigFile.Save(configFile, GetDataStorePath(ConfigFile.ConfigFileName));
		}

		public override void Abort()
		{
			if (request != null)
			{
				request.ResponseEvent -= OnDownloaded;
				request = null;
			}

			// Queued downloads are dropped along with the pending request.
			downloads.Clear();
			base.Abort();
		}

		public override int GetMaxRetries()
		{
			return 3;
		}

		public override LoadingState GetState()
		{
			return LoadingState.Update;
		}
	}
}
