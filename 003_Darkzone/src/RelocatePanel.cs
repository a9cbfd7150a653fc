/*
 * Guides the player through moving their city to chosen coordinates in a realm, in three steps
 * shown in one window. OnEnable shows the first warning. Continuing goes to an outposts warning
 * only when the player owns outposts, and then to a confirm step showing the realm name,
 * coordinates and relocate item count. The confirm button turns into a danger button only when the
 * checkbox is ticked and an item is held. Clicking it validates the destination, checks for a
 * usable item and runs a CityRelocateTask. Once the task reports success, the HUD is refreshed.
 * Init must supply the realm id and coordinates before the confirm step.
 */
using BelsaNex.ClientFramework;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

public class RelocatePanel : WindowPanel
{
    /// <summary>
    /// These subtypes are compared against inventory quantities, against the item list in
    /// GetRelocateItemSubtype, and against the subtype reported after a relocation.
    /// </summary>
    public static string relocateNewbieItemTag = "city_relocate_newbie";
    public static string relocateItemTag = "city_relocate";

    public Text panelPurposeLabel;

    public GameObject firstWarningPanel;

    public Button firstCancelButton;

    public Button firstAgreeButton;

    public GameObject secondWarningPanel;

    public Text outpostWarning;

    public Button secondCancelButton;

    public Button secondAgreeButton;

    public GameObject relocatePanel;

    public Button checkboxButton;

    public Image checkboxImage;

    public Text relocationInformation;

    public Text itemsAvailable;

    public Button relocationButton;

    public Button relocateCancelButton;

    public GameObject allianceRemovalWarning;

    public Sprite checkboxActive;

    public Sprite checkboxInactive;

    /// <summary>
    /// True when at least one relocate item is counted. SetRelocateButton uses it to decide between
    /// the danger style and the disabled style.
    /// </summary>
    private bool itemState;

    private long realmUid;

    private Realm realm;

    private RealmVector coordinates;

    /// <summary>
    /// The {0} placeholders receive the player's outpost count in SetupSecondWarnings.
    /// </summary>
    [Translate("Outposts cannot be transfered to a new region. If you choose to relocate, your <color=#9AD5FE><b>{0}</b></color> Outposts will be automatically demolished.\n\nYou will then receive <color=#9AD5FE><b>{0} Mobile Outpost Vehicles</b></color> in order to replace your Outposts in your new region.")]
    public const string outpostWarningString = "relocation_outpost_warning";

    [Translate("CONFIRM RELOCATION")]
    public const string confirmRelocationString = "relocation_confirm_relocation";

    [Translate("RELOCATE FACILITY?")]
    public const string relocateFacilityString = "relocation_relocate_facility";

    [Translate("Item Available:")]
    public const string itemAvailableString = "relocation_item_available";

    [Translate("You do not have Facility Relocate item available.")]
    public const string relocateItemText = "relocate_item_missing";

    /// <summary>
    /// Each of the three cancel buttons closes the whole window, whatever step is showing.
    /// </summary>
    private void Start()
    {
        firstAgreeButton.onClick.AddListener(OnFirstContinueClick);
        firstCancelButton.onClick.AddListener(OnCancelClick);

        secondAgreeButton.onClick.AddListener(OnSecondContinueClick);
        secondCancelButton.onClick.AddListener(OnCancelClick);

        relocationButton.onClick.AddListener(OnRelocateClick);
        relocateCancelButton.onClick.AddListener(OnCancelClick);

        checkboxButton.onClick.AddListener(ToggleCheckbox);
    }

    /// <summary>
    /// Each time the panel is enabled it goes back to the first warning, so a reopened panel never
    /// starts on the confirm step.
    /// </summary>
    private void OnEnable()
    {
        SetupFirstWarnings();
    }

    public void Init(long realmUid, RealmVector coordinates)
    {
        this.realmUid = realmUid;
        this.coordinates = coordinates;
        SetRealm();
    }

    /// <summary>
    /// With no RealmController this returns and leaves realm unchanged. Init still keeps the id and
    /// coordinates.
    /// </summary>
    private void SetRealm()
    {
        RealmController realmController = RealmController.Get();
        if(realmController == null)
        {
            return;
        }

        // The realm may not be loaded yet; the confirm step then looks it up again.
        RealmCache realmCache = realmController.GetRealmCache(realmUid);
        realm = realmCache.Realm;

        if(realm == null)
        {
            LogUtils.LogWarning("Relocate panel opened, but Realm is not loaded!");
        }
    }

    /// <summary>
    /// Resets the confirm step: the button is disabled and not interactable, the checkbox is
    /// unticked by sprite, and itemState is recomputed from inventory.
    /// </summary>
    private void UpdateRelocationInformation()
    {
        ButtonUtils.ChangeButtonType(ButtonType.Disabled, relocationButton);
        relocationButton.interactable = false;

        bool checkboxActive = checkboxImage.sprite == this.checkboxActive;
        if(checkboxActive)
        {
            checkboxImage.sprite = checkboxInactive;
        }

        int itemsAvailableCount = GetRelocateItemsAvailable();
        itemsAvailable.text = LanguageContext.GetScriptLanguageEntry(itemAvailableString) + itemsAvailableCount;

        // A count of zero or below leaves the relocate button in its disabled style even when the
        // checkbox is ticked.
        if(itemsAvailableCount <= 0)
        {
            itemState = false;
        }
        else
        {
            itemState = true;
        }

        if(realm == null)
        {
            SetRealm();
        }

        // If the realm is still not loaded the name is empty. Coordinates 12,34 then give the
        // region_colon entry, a space, and " [12,34]".
        string realmName = realm != null ? realm.Name : string.Empty;
        relocationInformation.text = LanguageContext.GetScriptLanguageEntry("region_colon") + " " + realmName + " [" + coordinates.x + "," + coordinates.y + "]";
    }

    /// <summary>
    /// Adds the inventory quantity of every subtype in Item.RelocateItems and returns 0 when there
    /// is no current player. For example, one newbie item and two standard items give 3.
    /// </summary>
    private int GetRelocateItemsAvailable()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return 0;
        }

        string[] items = Item.RelocateItems;
        int quantity = 0;
        for (int i = 0; i < items.Length; i++)
        {
            quantity += player.Inventory.Quantity(items[i]);
        }

        return quantity;
    }

    private void UpdateItemsAvailable()
    {
        int itemsAvailableCount = GetRelocateItemsAvailable();
        // Rewrites the count label set in UpdateRelocationInformation, this time with a space
        // before the number.
        itemsAvailable.text = LanguageContext.GetScriptLanguageEntry(itemAvailableString) + " " + itemsAvailableCount;
    }

    private void ToggleCheckbox()
    {
        // The checkbox state is read from which sprite is showing, so the sprite is the only
        // record of whether it is ticked.
        bool checkboxActive = checkboxImage.sprite == this.checkboxActive;
        SetRelocateButton(!checkboxActive);
    }

    private void SetRelocateButton(bool enabled)
    {
        checkboxImage.sprite = enabled ? checkboxActive : checkboxInactive;

        // Danger style needs both a ticked box and an item in stock. Every other combination gives
        // the disabled style.
        ButtonType buttonType = enabled && itemState ? ButtonType.Danger : ButtonType.Disabled;
        ButtonUtils.ChangeButtonType(buttonType, relocationButton);
    }

    private void SetupFirstWarnings()
    {
        panelPurposeLabel.text = LanguageContext.GetScriptLanguageEntry(relocateFacilityString);

        firstWarningPanel.SetActive(true);
        secondWarningPanel.SetActive(false);
        relocatePanel.SetActive(false);

        Player player = Player.GetCurrentPlayer();
        // The alliance removal warning shows when the player holds no standard city_relocate item.
        // Newbie items are not counted here.
        allianceRemovalWarning.SetActive(player.Inventory.Quantity(relocateItemTag) <= 0);
    }

    private void SetupSecondWarnings()
    {
        firstWarningPanel.SetActive(false);
        secondWarningPanel.SetActive(true);
        relocatePanel.SetActive(false);

        Player player = Player.GetCurrentPlayer();
        int numOutposts = player.GetNumOutposts();

        outpostWarning.text = string.Format(LanguageContext.GetScriptLanguageEntry(outpostWarningString), numOutposts, numOutposts);
    }

    private void SetupRelocate()
    {
        panelPurposeLabel.text = LanguageContext.GetScriptLanguageEntry(confirmRelocationString);

        firstWarningPanel.SetActive(false);
        secondWarningPanel.SetActive(false);
        relocatePanel.SetActive(true);

        UpdateRelocationInformation();
        UpdateItemsAvailable();
    }

    private void OnFirstContinueClick()
    {
        Player player = Player.GetCurrentPlayer();
        int numOutposts = player.GetNumOutposts();
        // With no outposts the outpost warning is skipped and the flow goes straight to the
        // confirm step.
        if (numOutposts > 0)
        {
            SetupSecondWarnings();
        }
        else
        {
            SetupRelocate();
        }
    }

    private void OnSecondContinueClick()
    {
        SetupRelocate();
    }

    private void OnCancelClick()
    {
        ActivityManager.Close(true);
    }

    private void OnRelocateClick()
    {
        // The button is disabled before validation, so a second click can't start another task
        // while this one is handled.
        ButtonUtils.ChangeButtonType(ButtonType.Disabled, relocationButton);
        relocationButton.interactable = false;

        Player player = Player.GetCurrentPlayer();
        WorldMapUtils.TeleportValidation validation = WorldMapUtils.IsTeleportDestinationValid(player, coordinates.x, coordinates.y, realmUid);
        // An invalid destination ends the handler without any message to the player.
        if (validation != WorldMapUtils.TeleportValidation.Valid)
        {
            return;
        }

        string relocateItem = GetRelocateItemSubtype();
        // Null means no usable item. This includes holding only the newbie item when the
        // headquarters level is too high for it.
        if (relocateItem == null)
        {
            NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"), LanguageContext.GetScriptLanguageEntry(relocateItemText), NotificationStyle.Attention, NotificationBoxDisplayType.OK, NotificationButtonStyle.DefaultButtonOk);
            return;
        }

        CityRelocateTask task = CityRelocateTask.Create(coordinates.x, coordinates.y, realmUid);
        // On failure only a warning is logged and the window stays open. On success the handler
        // listens for OnCityRelocated and the window closes.
        if (!task.Execute())
        {
            LogUtils.LogWarning("Failed to relocate");
        }
        else
        {
            task.OnCityRelocated += OnRelocateSuccess;
            ActivityManager.Close(true);
        }
    }

    /// <summary>
    /// Runs when the task reports the relocated item subtype. It switches region view back to world
    /// view, refreshes the realm info and chat, and updates the HUD challenges.
    /// </summary>
    private void OnRelocateSuccess(string itemSubtype)
    {
        UIController uiController = UIController.GetUIController();
        if (uiController != null)
        {

            MainHUDPanel mainHudPanel = uiController.mainHudPanel;
            if (mainHudPanel.hudStateManager.State == HudState.RegionView)
            {
                mainHudPanel.hudStateManager.ShowWorld(true);
            }

            mainHudPanel.GetCurrentHUD().regionHUDPanel.ShowRealmInfo();
            mainHudPanel.GetCurrentHUD().chatPanel.HandleRealmRelocate(itemSubtype);
        }

        // Only the standard relocate item opens the returning-player panel, in Relocating mode.
        // Other subtypes skip it.
        if(itemSubtype.Equals("city_relocate"))
        {
            UIController temp = UIController.GetUIController();
            ReturningMovingPlayer movingPlayer = temp.mainHudPanel.returningMovingPlayer;

            movingPlayer.Init(ReturningMovingPlayer.PlacementType.Relocating);
            ActivityManager.Show(movingPlayer, PanelType.WindowPanel, false);
        }

        uiController.mainHudPanel.eventsHudPanel.UpdateHUDChallenges();
    }

    private string GetRelocateItemSubtype()
    {
        Player player = Player.GetCurrentPlayer();

        // The order of Item.RelocateItems sets the priority when the player holds several kinds.
        for (int i = 0; i < Item.RelocateItems.Length; ++i)
        {
            string item = Item.RelocateItems[i];

            if (player.Inventory.HasItem(item))
            {
                if (item.Equals(RelocatePanel.relocateNewbieItemTag))
                {
                    //If player has upgraded their HQ to the max level allowed for cross regions relocation, don't return this type of relocation item.
                    City city = player.GetHome();
                    Structure hq = city.GetStructureByBuildingType(StructureType.Headquarters);
                    if (hq != null && hq.Level >= Realm.GetMaxCrossRealmLevel())
                    {
                        continue;
                    }
                }

                return item;
            }
        }

        return null;
    }

    public override bool BlockInput()
    {
        return true;
    }

    /// <summary>
    /// Together with BlockInput, this makes the window block input and darken the view behind it.
    /// </summary>
    public override bool DarkBlur()
    {
        return true;
    }
}
