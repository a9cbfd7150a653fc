using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.UI;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.UI;

/// <summary>
/// Panel for renaming a hero, either by using a rename item in the inventory or by buying one. Init
/// must run before the panel is enabled, because OnEnable reads the hero.
/// </summary>
public class HeroRenamePanel : WindowPanel
{

	[Translate("You do not have the funds to purchase a hero rename.")]
	public static readonly string InsufficientFundsRename = "insufficient_funds_hero_rename_text";
	[Translate("Renaming: ")]
	public static readonly string RenamingPrefix = "renaming_prefix";
	public Text heroNameLabel;
	public InputFieldCustomised heroNameInput;
	public GameObject renamePanel;

	private ComponentPanelCapturedHero sourceComponent;
	private Hero hero;

	public void Init(Hero hero, ComponentPanelCapturedHero sourceComponent)
	{
		this.hero = hero;
		this.sourceComponent = sourceComponent;
	}

	/// <summary>
	/// The listeners added here are all removed again in OnDisable, so each time the panel is shown
	/// the buttons and input hold exactly one handler.
	/// </summary>
	private void OnEnable()
	{

		SetUpCurrentHeroName();
		UpdateRenameData();
		setupRenameTextHandler();
	}

	private void OnDisable()
	{
		// RemoveAllListeners also strips any listeners wired up in the inspector for these events,
		// not only the ones this panel added.
		heroNameInput.onEndEdit.RemoveAllListeners();
		HeroRenameItem renameScript = renamePanel.GetComponent<HeroRenameItem>();
		renameScript.buyItemRenameButton.onClick.RemoveAllListeners();
		renameScript.useItemRenameButton.onClick.RemoveAllListeners();
	}

	private void setupRenameTextHandler()
	{
		heroNameInput.onEndEdit.AddListener(args => {
			HandleRenameText();
		});
	}

	/// <summary>
	/// On end of edit, invalid text is cleared, and so is a name that matches the current one
	/// ignoring case. For example, "Rex" to "rex" is treated as no change.
	/// </summary>
	private void HandleRenameText()
	{
		// this if statement sets the input field input to be empty if the text is invalid
		if (!heroNameInput.Validate())
		{
			heroNameInput.text = string.Empty;
		}
		else
		{
			string oldName = hero.Name;
			string newName = heroNameInput.text;

			// A compare result of 0 means equal, and the third argument true makes the compare
			// case-insensitive.
			bool namesAreEqual = string.Compare(oldName, newName, true) == 0;
			if( namesAreEqual ) {
				heroNameInput.text = string.Empty;
			}
		}
	}

	private void SetUpCurrentHeroName()
	{
		HeroRankType rank = EnumUtils.GetHeroRankPrefixFromLevel(hero.Level);
		string rankName = GameScene.GetHeroRank(rank);

		heroNameLabel.text = LanguageContext.GetScriptLanguageEntry(RenamingPrefix) + rankName + " " + hero.GetName();
	}

	/// <summary>
	/// Update the rename data and update from the Panel Prefab
	/// </summary>
	public void UpdateRenameData()
	{
		Player player = Player.GetCurrentPlayer();
		Item item = player.Inventory.Get("hero_rename");

		// Item was not found in the player's inventory, need to get the mold
		// instead to get the default value of the rename item
		if (item == null)
		{
			MoldManager moldManager = MoldManager.Get();
			item = (Item) moldManager.GetMold<ItemMold>("hero_rename");
		}

		// Get the rename script component from prefab
		HeroRenameItem theRenameScript = renamePanel.GetComponent<HeroRenameItem>();

		// Setup button press listener to button
		theRenameScript.buyItemRenameButton.onClick.AddListener(() => OnBuyRenameButtonClick(theRenameScript, theRenameScript.currentRenameItems));
		// The closure captures the item as resolved right now. If the item is bought later, this
		// listener still holds that same reference, possibly the mold.
		theRenameScript.useItemRenameButton.onClick.AddListener(() => OnUseRenameButton(theRenameScript.gameObject, item));

		// Set the item and update details
		theRenameScript.Item = item;
	}

	/// <summary>
	/// Event when the button is pressed to rename panel
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	/// <param name="item">Item.</param>
	private void OnUseRenameButton(GameObject gameObject, Item item)
	{
		if (!heroNameInput.Validate())
		{
			NotificationBox.Show(
				LanguageContext.GetScriptLanguageEntry("error_text"),
				LanguageContext.GetScriptLanguageEntry("invalid_player_name"),
				NotificationStyle.Error);
			return;
		}

		// The new name is read from the input field at the moment of the click, not when editing
		// ended.
		UseItemTask task = CreateHeroRenameTask(item);

		if (!task.Execute())
		{
			LogUtils.LogWarning("Failed to use item: " + item.Name);
		}
		else
		{
			// Result handlers are attached only after Execute reports that the request started. A
			// failed Execute leaves the buttons enabled.
			task.RequestReceivedEvent += RenameSuccess;
			task.RequestFailedEvent += RenameFailed;

			// The buttons stay greyed out until RenameSuccess or RenameFailed turns them back on.
			SetRenameButtons(false);
		}
	}


	/// <summary>
	/// The enabled styles differ per button: use is gray and buy is green. Both use dark_gray when
	/// disabled.
	/// </summary>
	private void SetRenameButtons(bool enabled)
	{

		HeroRenameItem heroRenameItem = renamePanel.GetComponent<HeroRenameItem>();
		ButtonUtils.ChangeButtonType(enabled ? ButtonType.gray : ButtonType.dark_gray, heroRenameItem.useItemRenameButton);
		ButtonUtils.ChangeButtonType(enabled ? ButtonType.green : ButtonType.dark_gray, heroRenameItem.buyItemRenameButton);
	}

	private void RenameSuccess(object sender, System.EventArgs e)
	{
		SetRenameButtons(true);

		HeroRenameItem theRenameScript = renamePanel.GetComponent<HeroRenameItem>();
		theRenameScript.UpdateState();

		heroNameInput.text = string.Empty;

		ActivityManager.Back();
		sourceComponent.SetHeroName();
    }

	private void RenameFailed(object sender, System.EventArgs e)
	{
		SetRenameButtons(true);

		NetCommandRequest request = sender as NetCommandRequest;
		HeroRenameItem theRenameScript = renamePanel.GetComponent<HeroRenameItem>();
		theRenameScript.UpdateState();

		heroNameInput.text = string.Empty;

        // Desynced requests and invalid-name errors show no notification box. The error sound
        // still plays for every failure.
        if (!request.IsDesynced && (request.Error != BelsaNex.ClientFramework.Net.Common.Error.InvalidHeroName))
        {
			NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"),
				ErrorDescriptions.Instance.Get(request.Error),
				NotificationStyle.Error);
		}
		SoundManager.instance.PlayErrorSFX();
	}


	/// <summary>
	/// Create when the button is using the renaming panel
	/// </summary>
	/// <returns>The hero rename task.</returns>
	/// <param name="item">Item.</param>
	private UseItemTask CreateHeroRenameTask(Item item)
	{
		string renameText = heroNameInput.text;
		return new UseHeroRenameItemTask(item, hero, renameText);
	}


	/// <summary>
	/// Event when the button is pressed when the player is trying to
	/// buy the rename item
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="itemNumHave">Item number have.</param>
	public void OnBuyRenameButtonClick(HeroRenameItem item, Text itemNumHave)
	{
		// The quantity argument is 0 here. Only a failed Execute shows the insufficient-funds
		// message.
		BaseTask buyItemTask = new BuyItemTask(item.Item.Subtype, 0);

		if (!buyItemTask.Execute())
		{
			LogUtils.LogWarning("Failed to buy item: " + item.Item.Name);
			NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("insufficient_funds"),
					LanguageContext.GetScriptLanguageEntry(InsufficientFundsRename),
					NotificationStyle.Attention);
		}
		else
		{
			item.UpdateState();
		}
	}


	public void OnCloseButton()
	{
		ActivityManager.Back();
	}

	public override bool BlockInput() { return true; }
}
