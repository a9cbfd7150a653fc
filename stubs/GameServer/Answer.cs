// Stand-in for the game's server (not the real server): the answer envelope that the client's
// JsonResponse reads: "type", "time" (unix seconds), "data", and on failure "error" and "debug.message".
using System;
using LitJson;

namespace GameServerStandIn
{
	public static class Answer
	{
		// The client's Error codes (BelsaNex.ClientFramework.Net.Common.Error) that this server answers.
		public const int InvalidRequest = 10003;
		public const int ReLoginRequired = 10006;

		public static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		public static JsonData Success(JsonData data)
		{
			JsonData answer = new JsonData();
			answer["type"] = "success";
			answer["time"] = Now();
			if (data != null)
				answer["data"] = data;
			return answer;
		}

		public static JsonData Failure(int error, string message, JsonData data = null)
		{
			JsonData answer = new JsonData();
			answer["type"] = "error";
			answer["time"] = Now();
			answer["error"] = error;
			if (data != null)
				answer["data"] = data;
			JsonData debug = new JsonData();
			debug["message"] = message;
			answer["debug"] = debug;
			return answer;
		}
	}
}
