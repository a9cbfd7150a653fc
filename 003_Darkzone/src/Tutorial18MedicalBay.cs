/*
 * Opens the medical bay tutorial panel only while the player has no record for this tutorial's
 * key. In that case Activate first executes a TutorialTask for the key, then raises the overlay
 * and shows the panel; once the record exists, nothing happens.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

public class Tutorial18MedicalBay : TutorialBase
{

    public static int[] serverSteps = new int[] { 1 };
    public static string tutorial18ServerString = "18_medical_bay";
    private enum TutorialStages
    {
        BuildMedicalBay = 1
    }

    public Tutorial18MedicalBay() : base("medical_bay")
    {
    }

    public override void Activate()
    {
        Player player = Player.GetCurrentPlayer();

        Tutorial tutorial = player.tutorials.Get(tutorial18ServerString);

        if (tutorial == null)
        {
            BelsaNex.ClientUnity.Data.Task.BaseTask task = new TutorialTask(tutorial18ServerString);
            task.Execute();

            tutorialController.UpdateTutorialOverlay(true, false, false, false);
            tutorialController.tutorial17MedicalBayPanel.ShowTutorialBasePanel();
        }


    }
}
