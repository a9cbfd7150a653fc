/*
 * Hosts the armory tab bar and shows either the gear schematics panel or the storage locker panel.
 * OnTabClick sets each tab's selected state, activates only the matching child panel and records
 * the choice. On enable, the panel reopens the locker tab if that was the last one chosen, and the
 * schematics tab otherwise.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using UnityEngine;
using UnityEngine.UI;

public class HeroArmoryPanel : WindowPanel
{
   
    public Button closeButton;

    public StandardTab gearSchematicsButton;
    public StandardTab storageLockerButton;
    public StandardTab heroPanelButton;

    public GearSchematicsPanel gearSchematicsPanel;
    public StorageLockerPanel storageLockerPanel;

    public enum ArmoryTab
    {
        GearSchematics,
        StorageLocker,
        HeroPanel
    }

    /// <summary>
    /// Starts at -1 before any tab is chosen, then holds 0 for schematics and 1 for the locker.
    /// Choosing HeroPanel leaves it unchanged, since SetLastPanel has no case for it.
    /// </summary>
    int lastPanel = -1;

    public void OnEnable()
    {
        if (gearSchematicsPanel != null)
        {
            gearSchematicsButton.GetButton().onClick.AddListener(() => OnTabClick(ArmoryTab.GearSchematics));
        }

        if (storageLockerButton != null)
        {
            storageLockerButton.GetButton().onClick.AddListener(() => OnTabClick(ArmoryTab.StorageLocker));
        }

        // Any value other than 1, including the initial -1, opens the schematics tab.
        if (lastPanel == 1)
        {
            OnTabClick(ArmoryTab.StorageLocker);
        }
        else
        {
            OnTabClick(ArmoryTab.GearSchematics);
        }

        closeButton.onClick.AddListener(OnCloseButtonClick);

    }

    public void OnDisable()
    {
        gearSchematicsButton.GetButton().onClick.RemoveListener(() => OnTabClick(ArmoryTab.GearSchematics));
        storageLockerButton.GetButton().onClick.RemoveListener(() => OnTabClick(ArmoryTab.StorageLocker));
        closeButton.onClick.RemoveListener(OnCloseButtonClick);
    }

    public void OnTabClick(ArmoryTab tabType)
    {
        gearSchematicsButton.Init(tabType == ArmoryTab.GearSchematics);
        storageLockerButton.Init(tabType == ArmoryTab.StorageLocker);
        heroPanelButton.Init(tabType == ArmoryTab.HeroPanel);

        // For the HeroPanel tab both child panels are hidden, since neither matches.
        gearSchematicsPanel.gameObject.SetActive(tabType == ArmoryTab.GearSchematics);
        storageLockerPanel.gameObject.SetActive(tabType == ArmoryTab.StorageLocker);
        SetLastPanel(tabType);
    }

    private void SetLastPanel(ArmoryTab tabType)
    {
        switch (tabType)
        {
            case ArmoryTab.GearSchematics:
                lastPanel = 0;
                break;

            case ArmoryTab.StorageLocker:
                lastPanel = 1;
                break;
        }
    }

    private void OnCloseButtonClick()
    {
        ActivityManager.Close(true);
    }

    public override bool BlockInput()
    {
        return false;
    }
}
