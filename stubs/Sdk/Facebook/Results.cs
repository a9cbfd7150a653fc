// Stand-in for the result types of the Facebook SDK (Facebook.Unity): what a login, Graph call,
// app request, payment or token refresh answers to its callback.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public delegate void InitDelegate();

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
	}

	public interface IAppRequestResult : IResult
	{
	}

	public interface IPayResult : IResult
	{
	}

	public interface IAccessTokenRefreshResult : IResult
	{
	}

	internal sealed class Result : ILoginResult, IGraphResult, IAppRequestResult, IPayResult, IAccessTokenRefreshResult
	{
		public string Error { get; private set; }
		public IDictionary<string, object> ResultDictionary { get; private set; }
		public string RawResult { get; private set; }
		public bool Cancelled { get; private set; }

		public static Result Success(Dictionary<string, object> values)
		{
			return new Result { ResultDictionary = values, RawResult = JsonSerializer.Serialize(values) };
		}

		public static Result Failure(string error)
		{
			var values = new Dictionary<string, object> { { "error", error } };
			return new Result { Error = error, ResultDictionary = values, RawResult = JsonSerializer.Serialize(values) };
		}

		public static Result Cancel()
		{
			var values = new Dictionary<string, object> { { "cancelled", true } };
			return new Result { Cancelled = true, ResultDictionary = values, RawResult = JsonSerializer.Serialize(values) };
		}

		public override string ToString()
		{
			return RawResult;
		}
	}

	public static class Utilities
	{
		public static bool TryGetValue<T>(IDictionary<string, object> dictionary, string key, out T value)
		{
			object found;
			if (dictionary != null && dictionary.TryGetValue(key, out found) && found is T)
			{
				value = (T)found;
				return true;
			}
			value = default(T);
			return false;
		}
	}
}
