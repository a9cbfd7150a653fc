// Stand-in for the game's server (not the real server): the game commands ("call <id> /area/name?params"
// over the game socket), one handler a command. A handler is added by a class in Commands/ that
// implements ICommandModule; CreateDefault finds every such class.
using System;
using System.Collections.Generic;
using System.Reflection;
using LitJson;

namespace GameServerStandIn
{
	public delegate JsonData CommandHandler(CommandContext context);

	public interface ICommandModule
	{
		void Register(CommandTable table);
	}

	public class CommandTable
	{
		public const string ItemSubtypeParam = "item_subtype";

		private readonly Dictionary<string, CommandHandler> handlers = new Dictionary<string, CommandHandler>(StringComparer.Ordinal);
		private readonly Dictionary<string, List<KeyValuePair<string, CommandHandler>>> itemHandlers = new Dictionary<string, List<KeyValuePair<string, CommandHandler>>>(StringComparer.Ordinal);
		private readonly List<Action<ServerState, JsonData>> playerPreparers = new List<Action<ServerState, JsonData>>();

		public void Add(string command, CommandHandler handler)
		{
			handlers[command] = handler;
		}

		/// <summary>
		/// For a command that several areas send, told apart by its item_subtype (e.g. "/city/item"): the
		/// handler of the longest prefix of the item_subtype answers it.
		/// </summary>
		public void AddItem(string command, string itemSubtypePrefix, CommandHandler handler)
		{
			List<KeyValuePair<string, CommandHandler>> list;
			if (!itemHandlers.TryGetValue(command, out list))
				itemHandlers[command] = list = new List<KeyValuePair<string, CommandHandler>>();
			list.Add(new KeyValuePair<string, CommandHandler>(itemSubtypePrefix, handler));
		}

		/// <summary>
		/// For state that is only right relative to now: runs once the player's state is read, before any command.
		/// </summary>
		public void OnPlayerRead(Action<ServerState, JsonData> prepare)
		{
			playerPreparers.Add(prepare);
		}

		public void PreparePlayer(ServerState state, JsonData player)
		{
			foreach (Action<ServerState, JsonData> prepare in playerPreparers)
				prepare(state, player);
		}

		public bool Has(string command)
		{
			return handlers.ContainsKey(command) || itemHandlers.ContainsKey(command);
		}

		private CommandHandler Find(string command, FormParams parameters)
		{
			CommandHandler handler;
			if (handlers.TryGetValue(command, out handler))
				return handler;
			List<KeyValuePair<string, CommandHandler>> list;
			string itemSubtype = parameters.Get(ItemSubtypeParam);
			if (itemSubtype == null || !itemHandlers.TryGetValue(command, out list))
				return null;
			int longest = -1;
			foreach (KeyValuePair<string, CommandHandler> entry in list)
			{
				if (itemSubtype.StartsWith(entry.Key, StringComparison.Ordinal) && entry.Key.Length > longest)
				{
					longest = entry.Key.Length;
					handler = entry.Value;
				}
			}
			return handler;
		}

		public static CommandTable CreateDefault()
		{
			CommandTable table = new CommandTable();
			foreach (Type type in typeof(CommandTable).Assembly.GetTypes())
			{
				if (typeof(ICommandModule).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
					((ICommandModule)Activator.CreateInstance(type)).Register(table);
			}
			return table;
		}

		/// <summary>
		/// Runs the command's handler under the state's lock and gives the envelope to send, written while
		/// the lock is held: its result in data.result (and what it wrote into data), or the error a
		/// handler throws as a CommandException.
		/// </summary>
		public string Execute(ServerState state, int requestId, string command, FormParams parameters)
		{
			JsonData data = new JsonData();
			data["request_id"] = requestId;
			CommandHandler handler = Find(command, parameters);
			if (handler == null)
				return Answer.Failure(Answer.InvalidRequest, "Unknown command: " + command, data).ToJson();
			try
			{
				lock (state.Lock)
				{
					JsonData result = handler(new CommandContext(state, parameters, data));
					if (result != null)
						data["result"] = result;
					return Answer.Success(data).ToJson();
				}
			}
			catch (CommandException e)
			{
				GameServer.Log("refused " + requestId + " " + command + ": " + e.Error + " " + e.Message);
				return Answer.Failure(e.Error, e.Message, data).ToJson();
			}
		}
	}

	public class CommandContext
	{
		public readonly ServerState State;
		public readonly FormParams Params;
		/// <summary>
		/// The answer's "data" object (it holds request_id): for the tasks that read their answer there
		/// rather than in data.result (the handler's return value; none when it returns null).
		/// </summary>
		public readonly JsonData Data;

		public CommandContext(ServerState state, FormParams parameters, JsonData data)
		{
			State = state;
			Params = parameters;
			Data = data;
		}

		public JsonData Player { get { return State.Player; } }

		/// <summary>
		/// A parameter the command must carry; a missing or malformed one answers InvalidRequest.
		/// </summary>
		public string Param(string name)
		{
			string value = Params.Get(name);
			if (value == null)
				throw new CommandException(Answer.InvalidRequest, "Missing parameter: " + name);
			return value;
		}

		public long LongParam(string name)
		{
			long value;
			if (!long.TryParse(Param(name), out value))
				throw new CommandException(Answer.InvalidRequest, "Not a number: " + name);
			return value;
		}
	}

	public class CommandException : Exception
	{
		public readonly int Error;

		public CommandException(int error, string message) : base(message)
		{
			Error = error;
		}
	}
}
