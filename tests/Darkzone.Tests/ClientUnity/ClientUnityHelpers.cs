using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.AssetBundles;
using BelsaNex.ClientUnity.Config.Client;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Loading;
using BelsaNex.ClientUnity.Scene;

namespace Darkzone.Tests.ClientUnity
{
	/// <summary>
	/// The game's side that the tests play: a data folder and the server address.
	/// </summary>
	public class TestProvider : IGameInformationProvider
	{
		/// <summary>
		/// Each provider gets its own folder, named by a GUID in "N" format (32 hex digits, no
		/// dashes), so providers never share data files. The constructor creates it; nothing here
		/// deletes it.
		/// </summary>
		public readonly string folder = Path.Combine(Path.GetTempPath(), "clientunity-tests", Guid.NewGuid().ToString("N"));
		private readonly IServerEnvironment environment;

		public TestProvider(string address)
		{
			Directory.CreateDirectory(folder);
			environment = new ServerEnvironment(ServerType.Dev, address, ".bundle", "1.0");
		}

		public string GetUserLanguageCode() { return "en-US"; }
		public string GetPlatform() { return "test"; }
		/// <summary>
		/// The device id and login key show up in every request body as hwid and key.
		/// </summary>
		public string GetDeviceUid() { return "device-1"; }
		public string GetUserAgent() { return "tests"; }
		public string GetPersistentPath() { return folder; }
		public string GetLoginKey() { return "key-1"; }
		public string GetDataStorePath(string fileName) { return Path.Combine(folder, fileName); }
		public IServerEnvironment GetServerEnvironment() { return environment; }
	}

	/// <summary>
	/// The parts of a game manager that 002's classes reach through GameClient and the loading state.
	/// </summary>
	public class TestGameManager : IGameManager
	{
		private readonly NetworkHandler networkHandler = new NetworkHandler();
		private IGameInformationProvider provider;
		private IMoldManager moldManager;
		private ILegalConsentProvider legalConsentProvider;
		private ILogger logger = new ConsoleLogger();

		public event GameSessionChanged OnSessionInitEvent;

		public ConfigFile ConfigFile { get; set; }

		public NetworkHandler GetNetworkHandler() { return networkHandler; }
		public IMoldManager GetMoldManager() { return moldManager; }
		public GameSceneManager GetSceneManager() { return null; }
		public ILegalConsentProvider GetLegalConsentProvider() { return legalConsentProvider; }
		public void SetLegalConsentProvider(ILegalConsentProvider legalConsentProvider) { this.legalConsentProvider = legalConsentProvider; }
		public IGameInformationProvider GetGameInformationProvider() { return provider; }
		public IAssetBundleManager GetAssetBundleManager() { return null; }
		/// <summary>
		/// The provider is forwarded to the network handler, so it has to be set before any command
		/// is sent.
		/// </summary>
		public void SetGameInformationProvider(IGameInformationProvider provider)
		{
			this.provider = provider;
			networkHandler.SetGameInformationProvider(provider);
		}
		public void SetGameSessionHandler(IGameSessionHandler sessionHandler) { }
		public void SetMoldManager(IMoldManager moldManager) { this.moldManager = moldManager; }
		public void SetInstanceManager(IInstanceManager instanceManager) { }
		public void SetAssetBundleManager(IAssetBundleManager assetBundleManager) { }
		public void SetLogger(ILogger logger) { this.logger = logger; }
		public ILogger GetLogger() { return logger; }
		public IGameSession GetGameSession() { return null; }
		public void StartGame() { }
		/// <summary>
		/// Disposing the network handler is the only cleanup the manager does; tests call it from
		/// Dispose.
		/// </summary>
		public void QuitGame() { networkHandler.Dispose(); }
		public void StopGame() { }
	}

	/// <summary>
	/// Create returns an empty T. Convert throws, so molds made this way can only be parsed and
	/// merged, never turned into game data.
	/// </summary>
	public class TestMoldCreator<T> : MoldCreator<T> where T : JsonGameMold, new()
	{
		public TestMoldCreator(string type) : base(type) { }
		public override T Create() { return new T(); }
		public override Type GetMoldClassType() { return typeof(T); }
		public override GameData Convert(JsonGameMold mold) { throw new NotSupportedException(); }
	}

	/// <summary>
	/// A loopback HTTP server: each request is logged as "path body" and answered by the handler
	/// with a status and a body.
	/// </summary>
	public class TestHttpServer : IDisposable
	{
		private readonly HttpListener listener = new HttpListener();
		/// <summary>
		/// The handler gets the URL path and the request body, and returns the status code and the
		/// response bytes.
		/// </summary>
		private readonly Func<string, string, KeyValuePair<int, byte[]>> handler;
		/// <summary>
		/// Each entry is "path body". Serve adds entries under a lock on this list.
		/// </summary>
		public readonly List<string> requests = new List<string>();
		public readonly string address;

		public TestHttpServer(Func<string, string, KeyValuePair<int, byte[]>> handler)
		{
			this.handler = handler;
			// Binding port 0 lets the OS pick a free port. The probe is then stopped and its port
			// given to the HttpListener.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			listener.Prefixes.Add(address + "/");
			listener.Start();
			// Requests are served on a thread-pool thread, one at a time.
			Task.Run(Serve);
		}

		public static KeyValuePair<int, byte[]> Answer(string json)
		{
			return new KeyValuePair<int, byte[]>(200, System.Text.Encoding.UTF8.GetBytes(json));
		}

		private void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				// GetContext throws once Dispose closes the listener, and returning ends the loop.
				try { context = listener.GetContext(); } catch (Exception) { return; }
				string body = new StreamReader(context.Request.InputStream).ReadToEnd();
				string path = context.Request.Url.AbsolutePath;
				KeyValuePair<int, byte[]> answer;
				// The handler runs under the same lock, so handlers that keep state, such as a
				// call counter, see one request at a time.
				lock (requests)
				{
					requests.Add(path + " " + body);
					answer = handler(path, body);
				}
				context.Response.StatusCode = answer.Key;
				context.Response.OutputStream.Write(answer.Value, 0, answer.Value.Length);
				// Closing the response sends it to the client.
				context.Response.Close();
			}
		}

		public void Dispose()
		{
			listener.Close();
		}
	}
}
