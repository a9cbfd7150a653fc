/*
 * Runs the client's LoadingManager from Version up to Connect against a loopback server whose
 * Serve answers the version, config and file requests. Each LoadingStateChanged is recorded in
 * states. The constructor gzips a small mold document and hashes the zipped bytes, so the files
 * step can fetch each file with its .md5. One test checks the order of the steps and what lands in
 * the data folder. The other swaps md5Answer for a hash that never matches and waits for the
 * desync.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientFramework.Net.Http;
using BelsaNex.ClientUnity.Common;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Loading;
using Darkzone.Tests.Framework;
using Xunit;

namespace Darkzone.Tests.ClientUnity
{
	/// <summary>
	/// The loading steps up to Connect, against a loopback server answering the wire that
	/// RetrieveVersionProcess, RetrieveConfigProcess and UpdateProcess use.
	/// </summary>
	[Collection("Framework")]
	public class LoadingManagerTests : IDisposable
	{
		/// <summary>
		/// This text is served gzipped as molds.gz and must come back unzipped in molds.json.
		/// </summary>
		private const string Molds = "{\"item\":{\"name\":\"item_default\"}}";
		private readonly byte[] zippedMolds;
		private readonly TestHttpServer server;
		private readonly TestGameManager manager = new TestGameManager();
		private readonly TestProvider provider;
		private readonly List<LoadingState> states = new List<LoadingState>();
		private int versionCalls;
		private string md5Answer;

		public LoadingManagerTests()
		{
			MemoryStream zipped = new MemoryStream();
			// Disposing the GZipStream before ToArray writes the gzip trailer; read earlier, the
			// bytes would be incomplete.
			using (GZipStream zip = new GZipStream(zipped, CompressionMode.Compress))
				zip.Write(Encoding.UTF8.GetBytes(Molds));
			zippedMolds = zipped.ToArray();
			// The hash is of the zipped bytes as served, not of the JSON text.
			md5Answer = CryptoUtils.GetMd5Hash(zippedMolds);

			server = new TestHttpServer(Serve);
			provider = new TestProvider(server.address);
			manager.SetGameInformationProvider(provider);
			manager.GetNetworkHandler().SetHttpHandler(new HttpHandler());
			GameClient.SetManager(manager);
		}

		private KeyValuePair<int, byte[]> Serve(string path, string body)
		{
			// Every file URL lies under /files/7/, and the 7 is read back as the mold version
			// number.
			string files = server.address + "/files/7/";
			switch (path)
			{
				case "/version":
					// The first answer fails, so the step is retried.
					if (versionCalls++ == 0)
						return new KeyValuePair<int, byte[]>(500, new byte[0]);
					// The version answer names the schema, molds and language file URLs.
					return TestHttpServer.Answer("{\"type\":\"success\",\"data\":{\"version\":\"1.0\",\"schema\":\"" + files + "schema.json\",\"molds\":\""
						+ files + "molds.gz\",\"language\":\"" + files + "en-US.json\"}}");
				case "/config":
					// validate_md5 makes the update step check each file against its .md5.
					return TestHttpServer.Answer("{\"type\":\"success\",\"data\":{\"client\":{\"validate_md5\":true}}}");
				case "/files/7/molds.gz":
					return new KeyValuePair<int, byte[]>(200, zippedMolds);
				case "/files/7/molds.gz.md5":
					return TestHttpServer.Answer(md5Answer + "\n");
				case "/files/7/schema.json":
				case "/files/7/en-US.json":
					return TestHttpServer.Answer("{}");
				case "/files/7/schema.json.md5":
				case "/files/7/en-US.json.md5":
					return TestHttpServer.Answer(CryptoUtils.GetMd5Hash(Encoding.UTF8.GetBytes("{}")));
				default:
					// Any other path gets a 404.
					return new KeyValuePair<int, byte[]>(404, new byte[0]);
			}
		}

		public void Dispose()
		{
			GameClient.SetManager(null);
			manager.QuitGame();
			server.Dispose();
		}

		private LoadingManager Start()
		{
			LoadingManager loading = new LoadingManager(manager);
			// The handler is added before Start so the first Version state is recorded.
			loading.LoadingStateChanged += (s, e) => states.Add(((LoadingStateEvent)e).loadingState);
			loading.Start();
			return loading;
		}

		[Fact]
		public void TheStepsRunInOrderAndAFailedStepIsRetried()
		{
			LoadingManager loading = Start();
			try
			{
				Assert.True(FrameworkPump.Until(() => states.Contains(LoadingState.Connect)));

				// Version appears twice because the first 500 answer is retried. Only the first
				// seven states are compared.
				Assert.Equal(new[] { LoadingState.Version, LoadingState.Version, LoadingState.GetLegalConsent, LoadingState.Config,
					LoadingState.Update, LoadingState.SDKInit, LoadingState.Connect }, states.GetRange(0, 7));
				Assert.Equal("1.0", loading.GetLoadingStateData().GetVersionResponse().version);
				Assert.Equal(Molds, File.ReadAllText(provider.GetDataStorePath("molds.json")));
				Assert.Equal("{}", File.ReadAllText(provider.GetDataStorePath("en-US.json")));
				Assert.Equal(7, manager.ConfigFile.GetMoldVersionNumber());
				Assert.Equal("1.0", BelsaNex.ClientUnity.Config.Client.ConfigFile.Load(provider.GetDataStorePath("config.json")).AppVersion);
				// The version request carries the dev environment and the provider's platform.
				Assert.Contains("/version version=dev&platform=test", server.requests);
			}
			finally
			{
				loading.Dispose();
			}
		}

		[Fact]
		public void AFileThatNeverMatchesItsMd5EndsTheLoadingWithADesync()
		{
			// Serve reads md5Answer on each request, so setting it before Start makes every
			// molds.gz.md5 answer mismatch.
			md5Answer = "0123";
			DesyncEventArgs desync = null;
			manager.GetNetworkHandler().DesyncEvent += (s, e) => desync = (DesyncEventArgs)e;

			LoadingManager loading = Start();
			try
			{
				Assert.True(FrameworkPump.Until(() => desync != null));

				Assert.Equal(Error.Domain_Loading, desync.error);
				// The update step runs once and is retried three times.
				Assert.Equal(4, states.FindAll(state => state == LoadingState.Update).Count);
				// The loading never gets past Update.
				Assert.DoesNotContain(LoadingState.SDKInit, states);
			}
			finally
			{
				loading.Dispose();
			}
		}
	}
}
