/*
 * Runs a BaseTask subclass against a loopback HTTP server to check how a task sends its command
 * and handles the answer. Execute returns false on a failed Validate. Otherwise it sends the
 * command from CreateNetCommand, and the answer reaches OnRequestReceived or OnRequestFailed with
 * the matching event. The constructor wires a TestGameManager to the server and sets it as
 * GameClient's manager; Dispose clears it. The Framework collection runs these tests one at a time
 * with the others that set the same shared client.
 */
using System;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Http;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data.Task;
using Darkzone.Tests.Framework;
using Xunit;

namespace Darkzone.Tests.ClientUnity
{
	[Collection("Framework")]
	public class BaseTaskTests : IDisposable
	{
		private readonly TestHttpServer server;
		private readonly TestGameManager manager = new TestGameManager();

		public BaseTaskTests()
		{
			// Any body containing name=taken gets the error answer, which the client reads as
			// Error.PlayerNameTaken. Every other body gets a result whose name is abc.
			server = new TestHttpServer((path, body) => TestHttpServer.Answer(body.Contains("name=taken")
				? "{\"type\":\"error\",\"error\":10013}"
				: "{\"type\":\"success\",\"data\":{\"result\":{\"name\":\"abc\"}}}"));
			manager.SetGameInformationProvider(new TestProvider(server.address));
			manager.GetNetworkHandler().SetHttpHandler(new HttpHandler());
			GameClient.SetManager(manager);
		}

		public void Dispose()
		{
			GameClient.SetManager(null);
			manager.QuitGame();
			server.Dispose();
		}

		/// <summary>
		/// Validate returns the valid flag. The handlers store what the answer carried so the tests
		/// can inspect it.
		/// </summary>
		private class RenameTask : BaseTask
		{
			public readonly string name;
			public bool valid = true;
			public string answeredName;
			public Error failure = Error.None;

			public RenameTask(string name)
			{
				this.name = name;
			}

			public override bool Validate()
			{
				return valid;
			}

			protected override bool OnExecute()
			{
				return true;
			}

			protected override NetCommand CreateNetCommand()
			{
				return new NetCommand(CommandInterface.Player + "rename", "name=" + name);
			}

			protected override void OnRequestReceived(NetCommandRequest request)
			{
				// The answered name is taken from the result object of the answer's JSON.
				answeredName = (string)JsonPath.ResultPath.Get(request.JsonData)["name"];
			}

			protected override void OnRequestFailed(NetCommandRequest request)
			{
				failure = request.Error;
			}
		}

		[Fact]
		public void TheTaskQueuesItsCommandAndHandlesTheAnswer()
		{
			RenameTask task = new RenameTask("abc");
			TaskEventArgs received = null;
			task.RequestReceivedEvent += (s, e) => received = (TaskEventArgs)e;

			Assert.True(task.Execute());
			Assert.True(FrameworkPump.Until(() => received != null));

			Assert.Same(task, received.task);
			Assert.Equal("abc", task.answeredName);
			// The provider's device id and login key come as hwid and key ahead of the task's own
			// parameter.
			Assert.Equal("/player/rename hwid=device-1&key=key-1&name=abc", server.requests[0]);
		}

		[Fact]
		public void ARefusedCommandReachesTheFailureHandlerAndAnInvalidTaskSendsNothing()
		{
			RenameTask invalid = new RenameTask("abc") { valid = false };
			Assert.False(invalid.Execute());

			RenameTask refused = new RenameTask("taken");
			bool failed = false;
			refused.RequestFailedEvent += (s, e) => failed = true;
			Assert.True(refused.Execute());
			Assert.True(FrameworkPump.Until(() => failed));

			Assert.Equal(Error.PlayerNameTaken, refused.failure);
			// Only the refused task's request was logged, so the invalid task sent nothing.
			Assert.Single(server.requests);
		}
	}
}
