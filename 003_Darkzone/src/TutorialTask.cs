/*
 * Advances a tutorial by one step on the server, through the player "stepup_tutorial" command, and
 * locally. OnExecute creates the tutorial from its mold at step 0 if the player lacks it and calls
 * AdvanceStep once. It then shows the completion panel when a tutorial controller exists and the
 * new current step's reward has a premium first currency.
 */
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

public class TutorialTask :  BaseTask
{

    private string tutorialSubtype;
    protected const string taskCommand = "stepup_tutorial";

    public TutorialTask(string tutorialSubtype)
    {
        this.tutorialSubtype = tutorialSubtype;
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
        builder.AddParam ("tutorial_subtype", this.tutorialSubtype);
        NetCommand command = new NetCommand (CommandInterface.Player + taskCommand, builder.ToString ());

        return command;
    }

    protected override bool OnExecute ()
    {
        Player player = Player.GetCurrentPlayer ();

        Tutorial tutorial = player.tutorials.Get(this.tutorialSubtype);
        if (tutorial == null)
        {
            // Create tutorial object so server can clear locked tutorial
            tutorial = (Tutorial)MoldManager.Get().GetMold<TutorialMold> (tutorialSubtype);
            // A newly created tutorial starts at step 0, so the single advance below moves it to
            // the next step.
            tutorial.Step = 0;
            player.tutorials.Add (tutorial);
        }

        // Each task advances exactly one step; running it repeatedly walks the tutorial forward
        // one step per command.
        tutorial.AdvanceStep ();

        // Complete Task
        UIController uic = UIController.GetUIController();
        TutorialController tutorialController = uic == null ? null : UIController.GetUIController().tutorialController;

        // The && chain short-circuits, so a null reward or null currency list stops the check
        // before the list is indexed.
        if (tutorialController != null && tutorial.GetCurrentStep().Reward != null && tutorial.GetCurrentStep().Reward.GetCurrencies() != null && tutorial.GetCurrentStep().Reward.GetCurrencies()[0].Premium)
        {
            tutorialController.tutorialCompletePanel.ShowTutorialCompletePanel (tutorial.GetCurrentStep().Reward);
        }

        return true;
    }
}
