// Stand-in for the game's server (not the real server): the HTTP paths that the client's loading chain
// and TcpConnectionStateHandler call (version, config, the data files, the device login, the asset bundles).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServerStandIn
{
	public class HttpFrontEnd : IDisposable
	{
		public const string FilesPath = "/files/";
		public const string BundlesPath = "/bundles/";
		public const string LanguageFile = "en-US.json";

		private readonly GameServer server;
		private readonly HttpListener listener = new HttpListener();
		private readonly Dictionary<string, Func<HttpListenerRequest, FormParams, JsonData>> routes;
		public readonly int Port;

		public HttpFrontEnd(GameServer server, int port)
		{
			this.server = server;
			Port = port;
			listener.Prefixes.Add("http://" + IPAddress.Loopback + ":" + port + "/");
			routes = new Dictionary<string, Func<HttpListenerRequest, FormParams, JsonData>>(StringComparer.Ordinal)
			{
				{ "/version", Version },
				{ "/config", Config },
				{ "/auth/device", AuthDevice },
			};
		}

		public void Start()
		{
			listener.Start();
			new Thread(Run) { IsBackground = true, Name = "GameServer HTTP" }.Start();
			GameServer.Log("HTTP on " + server.Address);
		}

		private void Run()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Serve(context));
			}
		}

		private void Serve(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string path = request.Url.AbsolutePath.TrimEnd('/');
			try
			{
				string body;
				using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
					body = reader.ReadToEnd();
				FormParams form = new FormParams(body.Length > 0 ? body : request.Url.Query.TrimStart('?'));
				GameServer.Log("HTTP " + request.HttpMethod + " " + path);

				Func<HttpListenerRequest, FormParams, JsonData> route;
				byte[] bundle = path.StartsWith(BundlesPath, StringComparison.Ordinal) ? server.State.Data.Read(path.Substring(1)) : null;
				if (path.StartsWith(FilesPath, StringComparison.Ordinal))
				{
					byte[] file = ServeFile(Uri.UnescapeDataString(path.Substring(FilesPath.Length)));
					if (file == null)
						Send(context, 404, "text/plain", Encoding.UTF8.GetBytes("Not found"));
					else
						Send(context, 200, "application/octet-stream", file);
				}
				else if (path == "/support/ticket")
				{
					lock (server.State.SupportTickets)
						server.State.SupportTickets.Add(form);
					Send(context, 200, "text/plain", Encoding.UTF8.GetBytes(form.Get("email") != null && form.Get("info") != null ? "0" : "1"));
				}
				else if (bundle != null)
				{
					Send(context, 200, "application/octet-stream", bundle);
				}
				else if (routes.TryGetValue(path, out route))
				{
					Send(context, 200, "application/json", Encoding.UTF8.GetBytes(route(request, form).ToJson()));
				}
				else
				{
					Send(context, 404, "text/plain", Encoding.UTF8.GetBytes("Not found"));
				}
			}
			catch (Exception e)
			{
				GameServer.Log("HTTP " + path + " failed: " + e.Message);
				Send(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
			}
		}

		private static void Send(HttpListenerContext context, int status, string contentType, byte[] body)
		{
			try
			{
				context.Response.StatusCode = status;
				context.Response.ContentType = contentType;
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The client's update step downloads each data file from the address given here, whose folder is
		/// the file's version (taken from its content), so it fetches a file again whenever it changes here;
		/// a file this server does not hold is left out.
		/// This server serves every client version the same files.
		/// </summary>
		private JsonData Version(HttpListenerRequest request, FormParams form)
		{
			string files = request.Url.GetLeftPart(UriPartial.Authority) + FilesPath;
			ServerData data = server.State.Data;
			JsonData version = new JsonData();
			version["version"] = form.Get("version") ?? "";
			foreach (string[] file in new[] { new[] { "schema", "schema.json" }, new[] { "molds", "molds.json" }, new[] { "language", LanguageFile } })
			{
				if (data.Version(file[1]) != 0)
					version[file[0]] = files + data.Version(file[1]) + "/" + file[1];
			}
			return Answer.Success(version);
		}

		/// <summary>
		/// "&lt;version&gt;/&lt;name&gt;" gives the file while that is its version; "&lt;name&gt;.md5" its MD5 in hex.
		/// </summary>
		private byte[] ServeFile(string path)
		{
			int slash = path.IndexOf('/');
			if (slash < 0)
				return null;
			string name = path.Substring(slash + 1);
			bool md5 = name.EndsWith(".md5", StringComparison.Ordinal);
			if (md5)
				name = name.Substring(0, name.Length - 4);
			ServerData data = server.State.Data;
			byte[] file = data.Read(name);
			if (file == null || path.Substring(0, slash) != data.Version(name).ToString())
				return null;
			return md5 ? Encoding.ASCII.GetBytes(Convert.ToHexString(MD5.HashData(file)).ToLowerInvariant() + "\n") : file;
		}

		private JsonData Config(HttpListenerRequest request, FormParams form)
		{
			JsonData config = server.State.ReadJson("config.json");
			if (config == null)
			{
				config = new JsonData();
				config.SetJsonType(JsonType.Object);
			}
			return Answer.Success(config);
		}

		/// <summary>
		/// Signs the device in and tells it where the game socket is, on the address it reached this
		/// server on.
		/// </summary>
		private JsonData AuthDevice(HttpListenerRequest request, FormParams form)
		{
			string hwid = form.Get("login_hwid");
			if (string.IsNullOrEmpty(hwid))
				return Answer.Failure(Answer.InvalidRequest, "Missing login_hwid");
			JsonData data = new JsonData();
			data["server"] = request.LocalEndPoint.Address + ":" + server.TcpPort;
			data["login_code"] = server.State.IssueLoginCode(hwid);
			return Answer.Success(data);
		}

		public void Dispose()
		{
			try
			{
				listener.Close();
			}
			catch (Exception)
			{
			}
		}
	}
}
