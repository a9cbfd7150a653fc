/*
 * Feeds error replies to a JSON response handler and watches its desync and deauthenticate events
 * to see how each error code is sorted. A suspension carries its remaining seconds, one code
 * forces an instant reload, and an unknown code fails the response without any desync event.
 */
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientFramework.Net.Response;
using BelsaNex.ClientFramework.Utils;
using LitJson;
using Xunit;

namespace Darkzone.Tests.Framework
{
	public class JsonResponseHandlerTests
	{
		[Fact]
		public void ErrorRepliesDeauthenticateOrDesyncAsTheirCodeSays()
		{
			JsonResponseHandler handler = new JsonResponseHandler();
			DesyncEventArgs desync = null;
			int deauthenticated = 0;
			handler.OnDesyncDelegate += (s, e) => desync = e;
			handler.OnDeauthenticateDelegate += () => deauthenticated++;

			// This code raises both events: one deauthenticate, plus a desync that does not force
			// an instant reload.
			JsonResponse response = handler.HandleResponse(JsonUtils.ConvertToJsonData("{\"type\":\"error\",\"error\":10006}"));
			Assert.Equal(Error.ReLoginRequired, response.error);
			Assert.Equal(1, deauthenticated);
			Assert.False(desync.forceInstantReload);

			handler.HandleResponse(JsonUtils.ConvertToJsonData("{\"type\":\"error\",\"error\":10098,\"data\":{\"seconds_remaining\":90}}"));
			Assert.Equal(Error.Suspended, desync.error);
			Assert.Equal(90, desync.secondsRemaining);

			handler.HandleResponse(JsonUtils.ConvertToJsonData("{\"type\":\"error\",\"error\":10020}"));
			Assert.True(desync.forceInstantReload);

			// Cleared so that the missing desync event for the unknown code shows up as null. A
			// null reply gives a null response.
			desync = null;
			response = handler.HandleResponse(JsonUtils.ConvertToJsonData("{\"type\":\"error\",\"error\":424242}"));
			Assert.Equal(Error.Unknown, response.error);
			Assert.False(response.success);
			Assert.Null(desync);
			Assert.Null(handler.HandleResponse(null));
		}
	}
}
