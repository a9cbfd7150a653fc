using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Http.Common;
using BelsaNex.ClientFramework.Net.Response;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Common;
using BelsaNex.ClientUnity.Config.Client;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Data.Parser;
using BelsaNex.ClientUnity.Loading.Response;
using LitJson;
using System;
using System.Collections.Generic;

namespace BelsaNex.ClientUnity.Loading
{
	public static class LoadingUtils
	{
		/// <summary>
		/// Returns null when the response carries no version, so callers must tell "nothing to
		/// check" apart from an empty list meaning "all up to date".
		/// </summary>
		public static List<Uri> GetFilesToUpdate(
			HttpVersionResponse response,
			IGameInformationProvider provider,
			ServerConfig serverConfig,
			ConfigFile configFile,
			bool md5Files)
		{
			if (response.version == null)
			{
				return null;
			}

			// Capacity 3 matches the three data files handled here: schema, molds and language.
			List<Uri> updateList = new List<Uri>(3);


			// No config file, force them all to update
			if (configFile == null
				|| !configFile.AppVersion.Equals(response.version))
			{
				FrameworkLogger.Message("Version is not the same.");

				// With no saved config or a different app version, every data file is queued
				// regardless of saved versions or local checksums.
				Add(updateList, response.schema, md5Files);
				Add(updateList, response.molds, md5Files);
				Add(updateList, response.language, md5Files);

				return updateList;
			}

			// Check version
			CompareAndAdd(provider, serverConfig,
				updateList,
				configFile.SchemaVersion,
				response.schema,
				md5Files);
			CompareAndAdd(provider, serverConfig,
				updateList,
				configFile.MoldVersion,
				response.molds,
				md5Files);
			CompareAndAdd(provider, serverConfig,
				updateList,
				configFile.LanguageVersion,
				response.language,
				md5Files);

			return updateList;
		}

		private static string GetHashLocation(HttpVersionResponse response)
		{
			string server_language_directory =
				FileUtils.GetDirectoryFromUri(response.language);

			if (string.IsNullOrEmpty(server_language_directory))
			{
				return null;
			}

			return server_language_directory + "ha-SH.gz";
		}

		/// <summary>
		/// When md5 is set the ".md5" companion is queued instead of the data file itself; a URI
		/// that FileUtils.GetSafeUri returns as null is dropped.
		/// </summary>
		private static void Add(List<Uri> updateList, string uriPath, bool md5)
		{
            Uri uri = null;
            if (md5)
            {
                uri = FileUtils.GetSafeUri(uriPath + ".md5");
            }
			else
            {
                uri = FileUtils.GetSafeUri(uriPath);
            }

			if (uri != null)
			{
				updateList.Add(uri);
			}
		}

		private static void CompareAndAdd(
			IGameInformationProvider provider, ServerConfig serverConfig,
			List<Uri> updateList,
			string savedVersion,
			string newVersionUri,
			bool md5)
		{
			// Queues the file when md5 companions are wanted, either version is unknown, the
			// versions differ, or the local copy fails IsFileValid. The checks short-circuit, so
			// the disk and hash checks run only when the versions match.
			string versionString =
				ConfigFile.GetJsonVersionString(newVersionUri);

			// If md5 files are requested
			// or the save version does not exist
			// or the new version does not exist
			// or the versions do not match
			// or the local files are not valid
			// update
			if (md5
                || savedVersion == null
				|| versionString == null
				|| !savedVersion.Equals(versionString)
				|| !IsFileValid(provider, serverConfig, newVersionUri))
			{
                Uri uri = null;
                if (md5)
                {
                    uri = FileUtils.GetSafeUri(newVersionUri + ".md5");
                }
				else
                {
                    uri = FileUtils.GetSafeUri(newVersionUri);
                }

				if (uri != null)
				{
					updateList.Add(uri);
				}
			}
		}

		/// <summary>
		/// A local copy counts as valid only if both the downloaded file and its extracted ".json"
		/// exist. When checking is enabled and a ".md5" file is present, its first line must also
		/// match the file's hash, ignoring case.
		/// </summary>
		private static bool IsFileValid(
			IGameInformationProvider provider, ServerConfig serverConfig,
			string newVersionUri)
		{
			
			string name = FileUtils.GetFileNameFromUriString(newVersionUri);
			if (name == null)
			{
				return false;
			}

			// Check that zip file exists
			string filePath = provider.GetDataStorePath(name);
			if (filePath == null)
			{
				return false;
			}

			if (!System.IO.File.Exists(filePath))
			{
				return false;
			}

			// Check that pulled json file exists
			string jsonName =
				FileUtils.StripExtension(name) + ".json";

			filePath = provider.GetDataStorePath(jsonName);
			if (filePath == null)
			{
				return false;
			}

			if (!System.IO.File.Exists(filePath))
			{
				return false;
			}

			// Check Md5 if present

			if (ValidateMd5Flag(serverConfig))
			{
				// Check for md5 file of data file
				string md5Path = provider.GetDataStorePath(name + ".md5");
				if (System.IO.File.Exists(md5Path))
				{
					string md5Key =
						new FastStringReader(
							FileUtils.ReadTextFile(md5Path)).ReadLine();

					string md5Hash =
						CryptoUtils.GetMd5Hash(
							FileUtils.ReadFile(provider.GetDataStorePath(name)));

					// A ".md5" file with no first line is not treated as a mismatch.
					if (md5Key != null &&
						!md5Key.Equals(md5Hash,
							StringComparison.OrdinalIgnoreCase))
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Returns true when checking is disabled or no ".md5" file sits beside path. Unlike
		/// IsFileValid, a null hash here counts as a failure.
		/// </summary>
		public static bool ValidateMd5File(ServerConfig config, string path)
		{
			if (!ValidateMd5Flag(config))
			{
				return true;
			}

			// Check for md5 file of data file
			string md5Path = path + ".md5";
			if (System.IO.File.Exists(md5Path))
			{
				string md5Key =
					new FastStringReader(
						FileUtils.ReadTextFile(md5Path)).ReadLine();

				string md5Hash =
					CryptoUtils.GetMd5Hash(
						FileUtils.ReadFile(path));

				if (md5Hash == null ||
					!md5Hash.Equals(md5Key,
						StringComparison.OrdinalIgnoreCase))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// A missing config or a missing "validate_md5" key both mean checking is on.
		/// </summary>
		public static bool ValidateMd5Flag(ServerConfig config)
		{
			if (config == null)
			{
				return true;
			}

			return config.GetBoolean(
				ServerConfig.ClientSection,
				"validate_md5", true);
		}

		/// <summary>
		/// Sends a request to a path of the game server, posting form when it is given. Null when
		/// no HTTP handler is set.
		/// </summary>
		public static HttpRequestData SendServerRequest(IGameManager gameManager, string path,
			HttpPostParamBuilder form, EventHandler onResponse)
		{
			string destination = gameManager.GetGameInformationProvider().GetServerEnvironment().GetNetworkDestination();
			return SendRequest(gameManager, destination + path,
				form != null ? FileUtils.GetBytes(form.ToString()) : null, onResponse);
		}

		/// <summary>
		/// onResponse gets the HttpEventArgs on the main thread, with the request as sender.
		/// </summary>
		public static HttpRequestData SendRequest(IGameManager gameManager, string uri, byte[] postData,
			EventHandler onResponse)
		{
			var handler = gameManager.GetNetworkHandler().httpHandler;
			if (handler == null)
			{
				FrameworkLogger.Error("No HTTP handler set, unable to request " + uri);
				return null;
			}

			HttpRequestData request = new HttpRequestData(uri, postData, NetworkHandler.CommandHttpTimeout);
			request.ResponseEvent += onResponse;
			handler.QueueHttpRequest(request);
			return request;
		}

		/// <summary>
		/// The answer's JSON when the server answered success, else null. An error answer goes
		/// through the response handler first, which raises the desync a desync error asks for.
		/// </summary>
		public static JsonData ReadSuccessResponse(IGameManager gameManager, EventArgs e)
		{
			HttpEventArgs httpEvent = e as HttpEventArgs;
			if (httpEvent == null || httpEvent.response == null
				|| httpEvent.response.Result != NetworkResult.Success)
			{
				FrameworkLogger.Warning("Request failed: " + (httpEvent != null && httpEvent.response != null ? httpEvent.response.Message : "no response"));
				return null;
			}

			JsonData json = JsonUtils.ConvertToJsonData(HttpEventArgs.GetText(e));
			if (json == null)
			{
				return null;
			}

			JsonResponse response = gameManager.GetNetworkHandler().jsonResponseHandler.HandleResponse(json);
			return response != null && response.success ? json : null;
		}
	}
}