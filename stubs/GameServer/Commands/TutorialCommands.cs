// Stand-in for the game's server (not the real server): the player's tutorials, kept in the player's state as
// player.json's "tutorials" array ({"type": "tutorial", "subtype", "step"}), their steps from the tutorial molds
// (molds.json "tutorial": step 0 is not begun, the last step is done).
using LitJson;

namespace GameServerStandIn.Commands
{
	public class TutorialCommands : ICommandModule
	{
		public void Register(CommandTable table)
		{
			table.Add("/player/stepup_tutorial", StepUp);
			table.Add("/player/complete_tutorial", Complete);
		}

		/// <summary>
		/// One step on, as the client's TutorialTask; a done tutorial stays at its last step.
		/// </summary>
		private static JsonData StepUp(CommandContext context)
		{
			int last;
			JsonData tutorial = Tutorial(context, out last);
			if ((int)tutorial["step"] < last)
				tutorial["step"] = (int)tutorial["step"] + 1;
			return tutorial;
		}

		/// <summary>
		/// To the last step at once, as the client's CompleteTutorialTask.
		/// </summary>
		private static JsonData Complete(CommandContext context)
		{
			int last;
			JsonData tutorial = Tutorial(context, out last);
			if ((int)tutorial["step"] < last)
				tutorial["step"] = last;
			return tutorial;
		}

		/// <summary>
		/// The player's record of the tutorial_subtype, made at step 0 when the player has none; last is the
		/// index of its mold's last step. A subtype with no mold answers InvalidRequest.
		/// </summary>
		private static JsonData Tutorial(CommandContext context, out int last)
		{
			string subtype = context.Param("tutorial_subtype");
			JsonData molds = context.State.ReadJson("molds.json")["tutorial"]["subtypes"];
			if (!molds.Keys.Contains(subtype))
				throw new CommandException(Answer.InvalidRequest, "No such tutorial: " + subtype);
			JsonData mold = molds[subtype];
			last = mold.Keys.Contains("steps") ? mold["steps"].Count - 1 : 0;

			JsonData tutorials = context.Player["tutorials"];
			for (int i = 0; i < tutorials.Count; i++)
			{
				if ((string)tutorials[i]["subtype"] == subtype)
					return tutorials[i];
			}
			JsonData tutorial = new JsonData();
			tutorial["type"] = "tutorial";
			tutorial["subtype"] = subtype;
			tutorial["step"] = 0;
			tutorials.Add(tutorial);
			return tutorial;
		}
	}
}
