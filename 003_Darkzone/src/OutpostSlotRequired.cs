/*
 * Modal window shown when an outpost cannot be built, explaining why and offering one action
 * button. Each time it is enabled it checks whether the current player's home has an Engineering
 * structure. Without one, the message asks for an Engineering Bay and the action button just
 * closes the window. With one, it asks to unlock a slot and the button opens the outpost panel.
 * OnDisable detaches the handler again, so the next enable can attach the right one.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class OutpostSlotRequired : WindowPanel
{
    [Translate("Unlock an Outpost Slot in Engineering to build a new outpost here.", false)]
    public static readonly string unlockOutpostSlot = "unlock_outpost_slot";
    [Translate("An Engineering Bay is required to build outposts.", false)]
    public static readonly string engineeringBayRequired = "engineering_bay_required";
    [Translate("View Outposts", false)]
    public static readonly string viewOutposts = "view_outposts";
    public Button goToEngineerButton;
    public Button closeButton;
    public Text informationText;
    public Text buttonText;

    public void Awake()
    {
        closeButton.onClick.AddListener(OnCloseButtonClick);
    }

    private void GoToEngineering()
    {
        UIController uiController = UIController.GetUIController();
        ActivityManager.Show(uiController.mainHudPanel.outpostPanel, true);
    }

    private void OnCloseButtonClick()
    {
        ActivityManager.Back();
    }

    public void OnEnable()
    {
        Player player = Player.GetCurrentPlayer();
        Structure structure = player.GetHome().GetStructureByBuildingType(StructureType.Engineering);
        if (structure == null)
        {
            informationText.text = LanguageContext.GetScriptLanguageEntry(engineeringBayRequired);
            buttonText.text = LanguageContext.GetScriptLanguageEntry("closet_text");
            goToEngineerButton.onClick.AddListener(OnCloseButtonClick);
        }
        else
        {
            informationText.text = LanguageContext.GetScriptLanguageEntry(unlockOutpostSlot);
            buttonText.text = LanguageContext.GetScriptLanguageEntry(viewOutposts);
            goToEngineerButton.onClick.AddListener(GoToEngineering);
        }
    }

    public void OnDisable()
    {
        // Both handlers are removed because either one may have been added by OnEnable, and
        // removing a listener that was never added to a UnityEvent does nothing.
        goToEngineerButton.onClick.RemoveListener(OnCloseButtonClick);
        goToEngineerButton.onClick.RemoveListener(GoToEngineering);
    }

    public override bool BlockInput()
    {
        return true;
    }

    public override bool PreventManualClose()
    {
        return false;
    }

}
