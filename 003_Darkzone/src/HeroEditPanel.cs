/*
 * Builds and drives a hero editing screen with two actions: renaming the hero with a rename item,
 * and changing the hero's avatar with an icon item chosen from a grid of six thumbnails. OnEnable
 * subscribes to hero events, fills the header, builds the avatar grid once, and wires the buy and
 * use buttons of the rename and change sub-panels. OnDisable undoes that wiring. The selected
 * avatar index and the current avatar index are kept in fields shared by the grid click handlers
 * and the icon-change task. Successful renames and avatar changes, and several hero state events,
 * close the panel through ActivityManager.Back.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using MeltaTro.Data;
using MeltaTro.Localization;
using MeltaTro.UI;
using UnityEngine;
using UnityEngine.UI;

public class HeroEditPanel : WindowPanel
{
	public Text panelHeaderText;

	public InputFieldCustomised heroNameInput;

	public GameObject heroRenamePanel;

	public GameObject heroChangePanel;

	public GameObject heroAvatarComponent;

	public Transform heroAvatarTransform;

	public HeroAvatarPreviewPanel avatarPreviewPanel;

	[Translate("Edit ")]
	private static readonly string EditText = "edit_text";

	[Translate("You do not have the funds to purchase a hero avatar change.")]
	private static readonly string InsufficientFundsAvatarText = "insufficient_funds_avatar_text";

	/// <summary>
	/// Avatar grid entries, indexed by avatar id 0 to 5; built once and kept across enable and
	/// disable cycles, since OnDisable does not destroy them.
	/// </summary>
	private List<GameObject> scrollElements;

	/// <summary>
	/// Avatar the player clicked as the next icon, or -1 when none has been picked since the grid
	/// was built; this is the id sent by the icon-change task.
	/// </summary>
	private int selectedClickHeroAvatarId;

	/// <summary>
	/// Index of the grid entry drawn with the "current" border, so HandleChangeCurrentAvatar can
	/// turn it back to a normal entry.
	/// </summary>
	private int theCurrentHeroAvatarId;

	/// <summary>
	/// PopulateHeroAvatarList only builds the grid when it is empty, so handleSetCurrentAvatar runs
	/// last to re-mark the hero's icon on a grid kept from an earlier opening.
	/// </summary>
	private void OnEnable()
	{
		PlayerEvents playerEvents = PlayerEvents.Get();
		if (playerEvents != null)
		{
			playerEvents.HeroEvent += OnHeroEvent;
		}
		SetUpPanelHeader();
		PopulateHeroAvatarList();
		UpdateRenameData();
		UpdateAppearanceData();
		setupRenameTextHandler();
		handleSetCurrentAvatar();
	}

	/// <summary>
	/// Arguments that are not HeroEventArgs and event types outside this list are ignored; any
	/// listed change to the hero closes the panel instead of leaving it on stale data.
	/// </summary>
	private void OnHeroEvent(object sender, EventArgs e)
	{
		HeroEventArgs heroEventArgs = e as HeroEventArgs;
		if (heroEventArgs != null)
		{
			switch (heroEventArgs.EventType)
			{
			case HeroEventArgs.HeroEventType.Rename:
			case HeroEventArgs.HeroEventType.Executed:
			case HeroEventArgs.HeroEventType.Died:
			case HeroEventArgs.HeroEventType.Revived:
			case HeroEventArgs.HeroEventType.Captured:
			case HeroEventArgs.HeroEventType.Released:
			case HeroEventArgs.HeroEventType.Rescued:
				ActivityManager.Back();
				break;
			}
		}
	}

	/// <summary>
	/// The rename and change button listeners are added again on every OnEnable, so clearing them
	/// here keeps one handler per button instead of one more per opening; the avatar grid listeners
	/// are not cleared because the grid is not rebuilt.
	/// </summary>
	private void OnDisable()
	{
		PlayerEvents playerEvents = PlayerEvents.Get();
		if (playerEvents != null)
		{
			playerEvents.HeroEvent -= OnHeroEvent;
		}
		heroNameInput.onEndEdit.RemoveAllListeners();
		HeroRenameItem renameItem = heroRenamePanel.GetComponent<HeroRenameItem>();
		renameItem.buyItemRenameButton.onClick.RemoveAllListeners();
		renameItem.useItemRenameButton.onClick.RemoveAllListeners();
		HeroChangeItem changeItem = heroChangePanel.GetComponent<HeroChangeItem>();
		changeItem.buyItemChangeButton.onClick.RemoveAllListeners();
		changeItem.useItemChangeButton.onClick.RemoveAllListeners();
	}

	private void setupRenameTextHandler()
	{
		heroNameInput.onEndEdit.AddListener(delegate
		{
			HandleRenameText();
		});
	}

	/// <summary>
	/// Clears the field when validation fails or when the text matches the hero's present name
	/// ignoring case, e.g. "bob" entered for hero "Bob" gives a Compare result of 0 and empties the
	/// input, so a use click then sends an empty name.
	/// </summary>
	private void HandleRenameText()
	{
		if (!heroNameInput.Validate())
		{
			heroNameInput.text = string.Empty;
			return;
		}
		Player currentPlayer = Player.GetCurrentPlayer();
		Hero hero = currentPlayer.GetHero();
		string name = hero.GetName();
		string enteredName = heroNameInput.text;
		if (string.Compare(name, enteredName, true) == 0)
		{
			heroNameInput.text = string.Empty;
		}
	}

	private void SetUpPanelHeader()
	{
		Player currentPlayer = Player.GetCurrentPlayer();
		Hero hero = currentPlayer.GetHero();
		panelHeaderText.text = LanguageContext.GetScriptLanguageEntry(EditText) + hero.GetName();
	}

	/// <summary>
	/// On first build, entry i gets the thumbnail for the i-th HeroAvatarType value (Enum.GetValues
	/// orders them by underlying value), and the entry whose index equals hero.Icon gets the
	/// current border and overlay with its inspect button hidden; with Icon 2, entry 2 is current
	/// and entries 0,1,3,4,5 are normal.
	/// </summary>
	public void PopulateHeroAvatarList()
	{
		if (scrollElements == null || scrollElements.Count <= 0)
		{
			scrollElements = new List<GameObject>();
			selectedClickHeroAvatarId = -1;
			Player currentPlayer = Player.GetCurrentPlayer();
			Hero hero = currentPlayer.GetHero();
			int icon = hero.Icon;
			HeroAvatarType[] avatarTypes = (HeroAvatarType[])Enum.GetValues(typeof(HeroAvatarType));
			// Exactly six entries are built, and avatarTypes is indexed directly, so the enum
			// needs at least six values.
			for (int i = 0; i < 6; i++)
			{
				GameObject avatarObject = UnityUtils.InstantiateFromPrefab(heroAvatarComponent, heroAvatarTransform);
				ComponentPanelHeroAvatar scrollingAvatarScript = avatarObject.GetComponent<ComponentPanelHeroAvatar>();
				scrollElements.Add(avatarObject);
				scrollingAvatarScript.heroAvatar.sprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName(avatarTypes[i]));
				if (icon == i)
				{
					scrollingAvatarScript.currentAvatarBorder.gameObject.SetActive(true);
					scrollingAvatarScript.selectedAvatarBorder.gameObject.SetActive(false);
					scrollingAvatarScript.normalAvatarBorder.gameObject.SetActive(false);
					scrollingAvatarScript.inspectButton.gameObject.SetActive(false);
					scrollingAvatarScript.selectedOverlay.gameObject.SetActive(true);
					theCurrentHeroAvatarId = i;
				}
				else
				{
					scrollingAvatarScript.currentAvatarBorder.gameObject.SetActive(false);
					scrollingAvatarScript.selectedAvatarBorder.gameObject.SetActive(false);
					scrollingAvatarScript.normalAvatarBorder.gameObject.SetActive(true);
					scrollingAvatarScript.inspectButton.gameObject.SetActive(true);
					scrollingAvatarScript.selectedOverlay.gameObject.SetActive(false);
				}
				// Each lambda captures its own scrollingAvatarScript, declared inside the loop, so
				// every button reports its own entry.
				scrollingAvatarScript.HeroAvatarId = i;
				scrollingAvatarScript.selectionButton.onClick.AddListener(delegate
				{
					OnSelectHeroAvatarImage(scrollingAvatarScript);
				});
				scrollingAvatarScript.inspectButton.onClick.AddListener(delegate
				{
					OnInspectHeroAvatarImage(scrollingAvatarScript);
				});
			}
		}
	}

	/// <summary>
	/// The entry's index is cast straight back to HeroAvatarType to pick the large sprite shown in
	/// the preview popup.
	/// </summary>
	private void OnInspectHeroAvatarImage(ComponentPanelHeroAvatar avatar)
	{
		Sprite sprite = ResourceManager.GetHeroLargeSpriteResource(EnumUtils.GetHeroLargeAvatarSpriteName((HeroAvatarType)avatar.HeroAvatarId));
		avatarPreviewPanel.Init(sprite);
		ActivityManager.Show(avatarPreviewPanel, PanelType.Popup, false);
	}

	private void handleSetCurrentAvatar()
	{
		Player currentPlayer = Player.GetCurrentPlayer();
		Hero hero = currentPlayer.GetHero();
		int icon = hero.Icon;
		// Indexes the grid by hero.Icon, so the grid must already hold an entry for that icon.
		ComponentPanelHeroAvatar currentAvatar = scrollElements[icon].GetComponent<ComponentPanelHeroAvatar>();
		currentAvatar.currentAvatarBorder.gameObject.SetActive(true);
		currentAvatar.selectedAvatarBorder.gameObject.SetActive(false);
		currentAvatar.normalAvatarBorder.gameObject.SetActive(false);
		currentAvatar.inspectButton.gameObject.SetActive(false);
		currentAvatar.selectedOverlay.gameObject.SetActive(true);
		theCurrentHeroAvatarId = icon;
	}

	/// <summary>
	/// Clicks on the hero's present avatar, or on the one already picked, do nothing; otherwise the
	/// clicked entry gets the selected border and the previous pick goes back to normal, e.g. picks
	/// 3 then 4 leave 4 selected and 3 normal.
	/// </summary>
	public void OnSelectHeroAvatarImage(ComponentPanelHeroAvatar scrollingAvatarScript)
	{
		Player currentPlayer = Player.GetCurrentPlayer();
		Hero hero = currentPlayer.GetHero();
		int icon = hero.Icon;
		int heroAvatarId = scrollingAvatarScript.HeroAvatarId;
		if (icon != heroAvatarId && heroAvatarId != selectedClickHeroAvatarId)
		{
			scrollingAvatarScript.currentAvatarBorder.gameObject.SetActive(false);
			scrollingAvatarScript.normalAvatarBorder.gameObject.SetActive(false);
			scrollingAvatarScript.selectedAvatarBorder.gameObject.SetActive(true);
			if (selectedClickHeroAvatarId != -1)
			{
				ComponentPanelHeroAvatar previousSelection = scrollElements[selectedClickHeroAvatarId].GetComponent<ComponentPanelHeroAvatar>();
				previousSelection.currentAvatarBorder.gameObject.SetActive(false);
				previousSelection.normalAvatarBorder.gameObject.SetActive(true);
				previousSelection.selectedAvatarBorder.gameObject.SetActive(false);
			}
			selectedClickHeroAvatarId = heroAvatarId;
		}
	}

	/// <summary>
	/// Falls back to the rename item's mold when the inventory holds none, so the sub-panel still
	/// shows the item and can offer to buy it.
	/// </summary>
	public void UpdateRenameData()
	{
		Player currentPlayer = Player.GetCurrentPlayer();
		Item item = currentPlayer.Inventory.Get("hero_rename");
		if (item == null)
		{
			item = (Item)MoldManager.Get().GetMold<ItemMold>("hero_rename");
		}
		HeroRenameItem renameItem = heroRenamePanel.GetComponent<HeroRenameItem>();
		// The use lambda captures the item found now, not one looked up at click time.
		renameItem.buyItemRenameButton.onClick.AddListener(delegate
		{
			OnBuyRenameButtonClick(renameItem, renameItem.currentRenameItems);
		});
		renameItem.useItemRenameButton.onClick.AddListener(delegate
		{
			OnUseRenameButton(renameItem.gameObject, item);
		});
		renameItem.Item = item;
	}

	/// <summary>
	/// Disabled while a rename request is in flight and re-enabled by both the success and failure
	/// handlers.
	/// </summary>
	private void SetRenameButtons(bool enabled)
	{
		HeroRenameItem renameItem = heroRenamePanel.GetComponent<HeroRenameItem>();
		ButtonUtils.ChangeButtonType((!enabled) ? ButtonType.DefaultButtonDisabled : ButtonType.DefaultButtonActive, renameItem.useItemRenameButton);
		ButtonUtils.ChangeButtonType((!enabled) ? ButtonType.DefaultButtonDisabled : ButtonType.OrangeButtonActive, renameItem.buyItemRenameButton);
	}

	/// <summary>
	/// The button state and the result handlers are only set up when Execute returns true; a false
	/// result leaves the panel unchanged.
	/// </summary>
	private void OnUseRenameButton(GameObject gameObject, Item item)
	{
		UseItemTask useItemTask = CreateItemTaskRename(item);
		if (useItemTask.Execute())
		{
			useItemTask.RequestReceivedEvent += RenameSuccess;
			useItemTask.RequestFailedEvent += RenameFailed;
			SetRenameButtons(false);
		}
	}

	/// <summary>
	/// Refreshes the item count, clears the entered name and closes the panel.
	/// </summary>
	private void RenameSuccess(object sender, EventArgs e)
	{
		SetRenameButtons(true);
		HeroRenameItem renameItem = heroRenamePanel.GetComponent<HeroRenameItem>();
		renameItem.UpdateState();
		heroNameInput.text = string.Empty;
		ActivityManager.Back();
	}

	/// <summary>
	/// The error dialog is skipped for a desynced request or a name-already-exists error, while the
	/// error sound plays in every case.
	/// </summary>
	private void RenameFailed(object sender, EventArgs e)
	{
		SetRenameButtons(true);
		NetCommandRequest request = sender as NetCommandRequest;
		HeroRenameItem renameItem = heroRenamePanel.GetComponent<HeroRenameItem>();
		renameItem.UpdateState();
		heroNameInput.text = string.Empty;
		if (!request.IsDesynced && request.Error != BelsaNex.ClientFramework.Net.Common.Error.NameAlreadyExists)
		{
			NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"), ErrorDescriptions.Instance.Get(request.Error), NotificationStyle.Error, default(NotificationBoxDisplayType), new NotificationButtonStyle[1]
			{
				NotificationButtonStyle.DefaultButtonOk
			});
		}
		SoundManager.instance.PlayErrorSFX();
	}

	/// <summary>
	/// Sends whatever text the name field holds at click time.
	/// </summary>
	private UseItemTask CreateItemTaskRename(Item item)
	{
		string value = heroNameInput.text;
		return new UseHeroRenameItemTask(item, Player.GetCurrentPlayer().GetHero(), value);
	}

	/// <summary>
	/// A false Execute is reported to the player as lacking funds; a true one refreshes the item's
	/// displayed state.
	/// </summary>
	public void OnBuyRenameButtonClick(HeroRenameItem item, Text itemNumHave)
	{
		BaseTask baseTask = new BuyItemTask(item.Item.Subtype, 0);
		if (!baseTask.Execute())
		{
			NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("insufficient_funds"), LanguageContext.GetScriptLanguageEntry(HeroRenamePanel.InsufficientFundsRename), NotificationStyle.Attention, default(NotificationBoxDisplayType), new NotificationButtonStyle[1]
			{
				NotificationButtonStyle.DefaultButtonOk
			});
			LogUtils.LogWarning("Failed to buy item: " + item.Item.Name);
			SoundManager.instance.PlayErrorSFX();
		}
		else
		{
			item.UpdateState();
			SoundManager.instance.PlayBuyPressSFX();
		}
	}

	/// <summary>
	/// Same lookup and wiring as UpdateRenameData, for the avatar icon item.
	/// </summary>
	public void UpdateAppearanceData()
	{
		Player currentPlayer = Player.GetCurrentPlayer();
		Item item = currentPlayer.Inventory.Get("hero_icon");
		if (item == null)
		{
			item = (Item)MoldManager.Get().GetMold<ItemMold>("hero_icon");
		}
		HeroChangeItem changeItem = heroChangePanel.GetComponent<HeroChangeItem>();
		changeItem.buyItemChangeButton.onClick.AddListener(delegate
		{
			OnBuyChangeButtonClick(changeItem, changeItem.currentChangeItems);
		});
		changeItem.useItemChangeButton.onClick.AddListener(delegate
		{
			OnUseChangeButton(changeItem.gameObject, item);
		});
		changeItem.Item = item;
	}

	/// <summary>
	/// Mirrors OnBuyRenameButtonClick but shows the avatar-specific funds message.
	/// </summary>
	public void OnBuyChangeButtonClick(HeroChangeItem item, Text itemNumHave)
	{
		BaseTask baseTask = new BuyItemTask(item.Item.Subtype, 0);
		if (!baseTask.Execute())
		{
			NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("insufficient_funds"), LanguageContext.GetScriptLanguageEntry(InsufficientFundsAvatarText), NotificationStyle.Attention, default(NotificationBoxDisplayType), new NotificationButtonStyle[1]
			{
				NotificationButtonStyle.DefaultButtonOk
			});
			LogUtils.LogWarning("Failed to buy item: " + item.Item.Name);
			SoundManager.instance.PlayErrorSFX();
		}
		else
		{
			item.UpdateState();
			SoundManager.instance.PlayBuyPressSFX();
		}
	}

	/// <summary>
	/// On success the old current entry is returned to normal and the panel closes;
	/// handleSetCurrentAvatar marks the new icon when the panel is opened again.
	/// </summary>
	private void OnUseChangeButton(GameObject gameObject, Item item)
	{
		HeroChangeItem changeItem = gameObject.GetComponent<HeroChangeItem>();
		UseItemTask useItemTask = CreateHeroAvatarChange(item);
		if (!useItemTask.Execute())
		{
			LogUtils.LogWarning("Failed to use item: " + item.Name);
			return;
		}
		changeItem.UpdateState();
		HandleChangeCurrentAvatar();
		ActivityManager.Back();
	}

	/// <summary>
	/// Only undoes the "current" look on the old entry; the new current entry is drawn on the next
	/// OnEnable.
	/// </summary>
	private void HandleChangeCurrentAvatar()
	{
		ComponentPanelHeroAvatar previousAvatar = scrollElements[theCurrentHeroAvatarId].GetComponent<ComponentPanelHeroAvatar>();
		previousAvatar.currentAvatarBorder.gameObject.SetActive(false);
		previousAvatar.normalAvatarBorder.gameObject.SetActive(true);
		previousAvatar.inspectButton.gameObject.SetActive(true);
		previousAvatar.selectedOverlay.gameObject.SetActive(false);
	}

	/// <summary>
	/// Sends selectedClickHeroAvatarId, which is -1 if the player picked no avatar since the grid
	/// was built.
	/// </summary>
	private UseItemTask CreateHeroAvatarChange(Item item)
	{
		return new UseHeroChangeIconItemTask(item, Player.GetCurrentPlayer().GetHero(), selectedClickHeroAvatarId);
	}

	public void OnBackButton()
	{
		ActivityManager.Back();
	}

	public override bool BlockInput()
	{
		return true;
	}

	/// <summary>
	/// Lists the premium-currency HUD panel as the only main HUD object returned for this panel.
	/// </summary>
	public override GameObject[] GetMainHudBGOverlapObjects()
	{
		MainHUDPanel mainHudPanel = UIController.GetUIController().mainHudPanel;
		return new GameObject[1]
		{
			mainHudPanel.premiumCurrencyHUDPanel.gameObject
		};
	}
}
