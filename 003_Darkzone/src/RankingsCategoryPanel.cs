/*
 * Handles the rankings HUD button. When city placement is available, the click starts placement
 * with Ranking as its source. Otherwise it toggles this window and records the open or closed
 * state on the power HUD's ButtonManager.
 */
using BelsaNex.ClientUnity.Activity;
using UnityEngine;

public class RankingsCategoryPanel : WindowPanel
{
    public void OnRankingsButtonClick()
    {
        UIController UIController = UIController.GetUIController();

        // The placement check comes first, so while placement is available the click never opens
        // or closes this window.
        if(UIController.realmUIStateController.CanPlace())
        {
            UIController.realmUIStateController.Place(RealmUIStateController.CityPlaceSource.Ranking);
        }
        else
        {
            ButtonManager buttonManager = UIController.mainHudPanel.GetCurrentHUD().powerHUDPanel.GetComponent<ButtonManager>();

            // An inactive window is opened as a new activity and marked WindowOpen. An active one
            // closes the current activity and is marked WindowClose.
            if(!isActiveAndEnabled)
            {
                BelsaNex.ClientUnity.Activity.ActivityManager.NewActivity(this, true);
                buttonManager.buttonType = ButtonManager.ButtonType.WindowOpen;
            }
            else if (isActiveAndEnabled)
            {
                BelsaNex.ClientUnity.Activity.ActivityManager.Close(true);
                buttonManager.buttonType = ButtonManager.ButtonType.WindowClose;
            }
        }
    }

    public override bool BlockInput()
    {
        return true;
    }
}
