/*
 * Marks a tutorial as fully completed on the server and in the local player data. The task sends
 * the tutorial subtype to the player "complete_tutorial" command. OnExecute then advances the
 * local tutorial to its final step, first creating it from its mold if the player does not have
 * it. Unless the caller skips the UI, it shows the completion panel when the final step's reward
 * starts with a premium currency.
 */
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

public class CompleteTutorialTask :  BaseTask
{

    private readonly bool skipTutorialUi;
    private readonly string tutorialSubtype;
    protected const string taskCommand = "complete_tutorial";

    /// <summary>
    /// skipTutorialUi defaults to false, so the completion panel check runs unless a caller opts
    /// out.
    /// </summary>
    public CompleteTutorialTask(string tutorialSubtype, bool skipTutorialUi = false)
    {
        this.tutorialSubtype = tutorialSubtype;
        this.skipTutorialUi = skipTutorialUi;
    }

    override public bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return false;
        }

        return true;
    }

    protected override NetCommand CreateNetCommand ()
    {
        HttpPostParamBuilder builder = new HttpPostParamBuilder ();
        builder.AddParam ("tutorial_subtype", tutorialSubtype);
        NetCommand command = new NetCommand (CommandInterface.Player + taskCommand, builder.ToString ());

        return command;
    }

    protected override bool OnExecute ()
    {
        Player player = Player.GetCurrentPlayer ();

        Tutorial tutorial = player.tutorials.Get(tutorialSubtype);
        if (tutorial == null)
        {
            // Create tutorial object so server can clear locked tutorial
            tutorial = (Tutorial)MoldManager.Get().GetMold<TutorialMold>(tutorialSubtype);
            // Starting at step 0 makes the loop below advance through every step of a tutorial the
            // player had not yet started.
            tutorial.Step = 0;
            player.tutorials.Add(tutorial);
        }

        // AdvanceStep runs once per remaining step, which is steps.Count - 1 - Step times; for
        // example, Step 1 in a 5-step tutorial gives three calls.
        for (int step = tutorial.Step; step < tutorial.steps.Count - 1; ++step)
        {
            tutorial.AdvanceStep();
        }

        if (!skipTutorialUi)
        {
            // Complete Task
            UIController uic = UIController.GetUIController();
            TutorialController tutorialController = uic == null ? null : UIController.GetUIController().tutorialController;

            // Only the first currency of the current step's reward is checked, and the panel shows
            // only when that currency is premium and a tutorial controller exists.
            if (tutorialController != null && tutorial.GetCurrentStep().Reward != null && tutorial.GetCurrentStep().Reward.GetCurrencies()[0].Premium)
            {
                tutorialController.tutorialCompletePanel.ShowTutorialCompletePanel(tutorial.GetCurrentStep().Reward);
            }
        }

        return true;

    }





}
