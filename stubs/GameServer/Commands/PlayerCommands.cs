// Stand-in for the game's server (not the real server): the player's commands.
using LitJson;

namespace GameServerStandIn.Commands
{
	public class PlayerCommands : ICommandModule
	{
		public void Register(CommandTable table)
		{
			table.Add("/player/load", Load);
		}

		/// <summary>
		/// The player's whole state, as LoadGameProcess reads it from data.result.
		/// </summary>
		private static JsonData Load(CommandContext context)
		{
			if (context.Player == null)
				throw new CommandException(Answer.InvalidRequest, "No player data (player.json)");
			return context.Player;
		}
	}
}
