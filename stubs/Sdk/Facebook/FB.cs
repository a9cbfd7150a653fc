// Stand-in for Facebook.Unity.FB of the Facebook SDK: sign-in answers as the local user of the
// setting SDK_LOCAL_USER (unset: the login is cancelled); the Graph API is answered locally for that
// user (no friends, no app requests, no purchases), payments always fail, app events are kept in
// memory. As in the SDK, answers come later (on the next frame). Nothing reaches the network.
using System;
using System.Collections.Generic;
using Sdk;

namespace Facebook.Unity
{
	public static class FB
	{
		public sealed class AppEvent
		{
			public string Name;
			public float? ValueToSum;
			public Dictionary<string, object> Parameters;
		}

		/// <summary>Every event logged since the start, for tests to read.</summary>
		public static readonly List<AppEvent> LoggedAppEvents = new List<AppEvent>();

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }
		public static string GraphApiVersion { get; set; }
		/// <summary>
		/// Always empty here, whereas the SDK gives the app id it was initialized with.
		/// </summary>
		public static string AppId { get { return string.Empty; } }

		public static void Init(InitDelegate onInitComplete)
		{
			Frames.Post(() =>
			{
				IsInitialized = true;
				onInitComplete?.Invoke();
			});
		}

		private static void Answer<T>(FacebookDelegate<T> callback, Func<Result> answer) where T : class, IResult
		{
			Frames.Post(() =>
			{
				Result result = answer();
				callback?.Invoke(result as T);
			});
		}

		/// <summary>
		/// Does nothing here, whereas the SDK logs an app-activation event for the app.
		/// </summary>
		public static void ActivateApp()
		{
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			var granted = new List<string>(permissions ?? new string[0]);
			Answer(callback, () =>
			{
				LocalUser user = LocalUser.Current;
				if (user == null)
				{
					return Result.Cancel();
				}
				AccessToken.CurrentAccessToken = new AccessToken(user.Id, granted);
				return Result.Success(new Dictionary<string, object>
				{
					{ "user_id", user.Id },
					{ "access_token", AccessToken.CurrentAccessToken.TokenString },
					{ "granted_permissions", string.Join(",", granted) },
					{ "declined_permissions", string.Empty }
				});
			});
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			Result result = Graph(query, method);
			Answer(callback, () => result);
		}

		/// <summary>The local Graph: the signed-in user's id and name, empty lists, and revoking permissions.</summary>
		private static Result Graph(string query, HttpMethod method)
		{
			AccessToken token = AccessToken.CurrentAccessToken;
			if (token == null)
			{
				return Result.Failure("An active access token must be used to query information about the current user.");
			}
			string path = query ?? string.Empty;
			string fields = null;
			int question = path.IndexOf('?');
			if (question >= 0)
			{
				foreach (string pair in path.Substring(question + 1).Split('&'))
				{
					if (pair.StartsWith("fields=", StringComparison.Ordinal))
					{
						fields = pair.Substring("fields=".Length);
					}
				}
				path = path.Substring(0, question);
			}
			path = path.Trim('/');
			if (method == HttpMethod.GET && path == "me")
			{
				return Me(token, fields);
			}
			if (method == HttpMethod.GET && (path == "me/friends" || path == "me/apprequests" || path == "app/purchases"))
			{
				return Result.Success(new Dictionary<string, object> { { "data", new List<object>() }, { "paging", new Dictionary<string, object>() } });
			}
			if (method == HttpMethod.DELETE && path == "me/permissions")
			{
				AccessToken.CurrentAccessToken = null;
				return Result.Success(new Dictionary<string, object> { { "success", true } });
			}
			return Result.Failure("(#803) Unsupported request: " + method + " /" + path);
		}

		private static Result Me(AccessToken token, string fields)
		{
			LocalUser user = LocalUser.Current;
			var values = new Dictionary<string, object> { { "id", token.UserId } };
			foreach (string field in (fields ?? "id,name").Split(','))
			{
				if (field == "name")
				{
					// A name is known only while SDK_LOCAL_USER still names the token's user;
					// otherwise the user id is returned as the name, where the Graph API would
					// give the account's real name.
					values["name"] = user != null && user.Id == token.UserId ? user.Name : token.UserId;
				}
				else if (field != "id")
				{
					return Result.Failure("(#100) Tried accessing nonexisting field (" + field + ")");
				}
			}
			return Result.Success(values);
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			LoggedAppEvents.Add(new AppEvent { Name = logEvent, ValueToSum = valueToSum, Parameters = parameters });
		}

		/// <summary>No dialog is shown: the request is not sent.</summary>
		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
			int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			Answer(callback, () => IsLoggedIn ? Result.Cancel() : Result.Failure("Not logged in"));
		}

		public static class Mobile
		{
			public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback)
			{
				// Hands back the current token string unchanged, where the SDK fetches a refreshed
				// token from Facebook.
				Answer(callback, () => IsLoggedIn
					? Result.Success(new Dictionary<string, object> { { "access_token", AccessToken.CurrentAccessToken.TokenString } })
					: Result.Failure("No current access token"));
			}
		}

		public static class Canvas
		{
			/// <summary>Billing answers unpaid: every payment fails.</summary>
			public static void PayWithProductId(string productId, string action, string developerPayload, string testCurrency, FacebookDelegate<IPayResult> callback)
			{
				Answer(callback, () => Result.Failure("Payments are not available"));
			}
		}
	}
}
