using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Data;
using MeltaTro.Scene;

using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.UI;
using MeltaTro.UI;

public class MultipleUseItemPanel : WindowPanel
{
	/// <summary>
	/// This caps one use at 100 items, whatever the inventory count.
	/// </summary>
	public const int ItemUsageLimit = 100;

	public Image itemIcon;
	public Text itemNameText;
	public Text itemDescriptionText;

	// Minus, Plus, and Max buttons which all modify the slider (Or disable it if no modification can be made)
	public Button minusButton;
	public Button plusButton;
	public Button maxButton;
	public Text maxButtonText;

	// The slider used to determine the amount of items to use
	public Slider slider;

	public InputField inputField;

	public Text maximumAmountText;

	public Button useButton;
	public GameObject useButtonSpinner;

	private IUseItemContainer parent;
	private Item item;
	private UseItemTask useItemTask;

	// Used with SliderChanged to prevent this event from recursing
	private bool sliderChangedEvent;

	public void Start()
	{
		maxButtonText.text = LanguageContext.GetScriptLanguageEntry("max");

		useButton.onClick.AddListener(OnUseClick);
		slider.onValueChanged.AddListener(OnSliderChanged);
		inputField.onValueChanged.AddListener(OnInputChanged);
	}

	public void OnEnable()
	{
		Player player = Player.GetCurrentPlayer();
		if (player != null)
		{
			// The subscription is removed in OnDisable, so the counts refresh only while the panel
			// is shown.
			player.Inventory.InventoryEvent += OnInventoryEvent;
		}
	}

	public void OnDisable()
	{
		Player player = Player.GetCurrentPlayer();
		if (player != null)
		{
			player.Inventory.InventoryEvent -= OnInventoryEvent;
		}

		parent = null;
		useItemTask = null;
		item = null;
	}

	private void OnInventoryEvent(object sender, System.EventArgs e)
	{
		// An inventory event can arrive after SetItem state was cleared on disable, or after the
		// object was destroyed.
		if ((item == null) || this.IsDestroyed())
		{
			return;
		}

		InventoryEventArgs inventoryEventArgs = (InventoryEventArgs)e;
		if ((inventoryEventArgs.eventType == InventoryEventType.ItemAdded) || (inventoryEventArgs.eventType == InventoryEventType.ItemRemoved))
		{
			string itemSubtype = inventoryEventArgs.GetItemSubtype();
			if (itemSubtype == item.Subtype)
			{
				RefreshUI();
			}
		}
	}

	public override bool BlockInput()
	{
		return true;
	}

	public void RefreshUI()
	{
		int currentValue = GetSliderValue();

		int maxValue = CalculateMaximumValue();

		// With 0 or 1 usable items the slider is pinned to that value and locked. A maximum of 0
		// leaves the slider at 0, and HandleButtons then disables the use button.
		if (maxValue > 1)
		{
			slider.minValue = 1;
			slider.maxValue = maxValue;
			slider.interactable = true;
			inputField.interactable = true;
		}
		else
		{
			slider.minValue = maxValue;
			slider.maxValue = maxValue;
			slider.interactable = false;
			inputField.interactable = false;
		}

		// The current choice is kept but clamped, so a shrinking inventory cannot leave a value
		// above the new maximum.
		slider.value = System.Math.Min(currentValue, maxValue);
	}

	public void SetItem(IUseItemContainer parent, Item item, UseItemTask useItemTask)
	{
		this.parent = parent;
		this.item = item;
		this.useItemTask = useItemTask;

		itemNameText.text = LanguageContext.GetServerLanguageEntry(item.Name);

		ItemType itemType = EnumUtils.GetItemTypeFromSubtype(item.Subtype);
		itemDescriptionText.text = GameScene.GetItemDescription(itemType);

		itemIcon.sprite = SpriteUtils.GetSprite(itemType);

		int maximumAmount = CalculateMaximumValue();
		maximumAmountText.text = "/" + maximumAmount;
		if (maximumAmount > 1)
		{
			slider.minValue = 1;
			slider.maxValue = maximumAmount;
			slider.interactable = true;
			inputField.interactable = true;
		}
		else
		{
			slider.minValue = maximumAmount;
			slider.maxValue = maximumAmount;
			slider.interactable = false;
			inputField.interactable = false;
		}
		// Starts at the minimum: 1 when several items can be used, otherwise the single pinned
		// value.
		slider.value = slider.minValue;

		// Set up our input field.
		int sliderValue = GetSliderValue();
		inputField.text = sliderValue.ToString();

		HandleButtons(sliderValue);
	}

	private int CalculateMaximumValue()
	{
		Player player = Player.GetCurrentPlayer();
		// This reads the current player without a null check, so a player must exist while the
		// panel is set up.
		int maximum = System.Math.Min(player.Inventory.Quantity(item.Subtype), ItemUsageLimit);

		if (useItemTask is UseBoostItemTask)
		{
			// For speed-ups, the count is further limited to the number of items that still
			// shortens the timer.
			maximum = GetMaxSpeedUpsUsable(((UseBoostItemTask)useItemTask).GetBoost(), maximum);
		}

		return maximum;
	}

	// Assumes that the boostable is actually able to be boosted
	// (i.e. research is not complete / repair is not complete)
	private int GetMaxSpeedUpsUsable(IBoost boostable, int maximum)
	{
		// With no running timer, no speed-ups count as usable.
		GameTimer gameTimer = boostable.GetTimer();
		if (gameTimer == null)
		{
			return 0;
		}

		long timeRemaining = gameTimer.GetTimeRemaining();

		long secondsPerSpeedUp = ItemUtils.GetSecondsFromSubtype(item.Subtype);

		// This returns the first count i at which i items would already cover the remaining time.
		// For example, 3600 seconds remaining at 900 per item returns 4, and 3601 seconds would be
		// capped at the loop maximum. A subtype worth 0 seconds never stops early.
		for (int i = 0; i < maximum; i++)
		{
			long timeReduced = secondsPerSpeedUp * i;
			if (timeReduced >= timeRemaining)
			{
				// If we've made it this far with no GameTimer prevention, it's safe to acknowledge that GetMaxSpeedUpsUsable will
				// provide different numbers when called again if the user uses speed ups, as that makes timeRemaining less.
				return i;
			}
		}
		return maximum;
	}

	public int GetSliderValue()
	{
		return (int)System.Math.Round(slider.value);
	}

	public int GetSliderMinValue()
	{
		return (int)System.Math.Round(slider.minValue);
	}

	public int GetSliderMaxValue()
	{
		return (int)System.Math.Round(slider.maxValue);
	}

	private void OnInputChanged(string text)
	{
		// Just in case OnSliderChanged hasn't finished executing, don't try and modify the text if that's the case
		// This also prevents recursion if OnSliderChanged is modifying the inputField
		if (sliderChangedEvent)
		{
			return;
		}

		// Text that does not parse, such as an empty field, resets the value to 1. Out-of-range
		// numbers are left for the slider to clamp.
		int newValue = -1;
		if (int.TryParse(text, out newValue))
		{
			slider.value = newValue;
		}
		else
		{
			slider.value = 1;
		}
	}

	private void OnSliderChanged(float value)
	{
		// This function gets called at some point even if the value doesn't change, so to prevent lag and possible recursion
		// If the value goes outside the bounds, it'll just pull the value in and call this function again anyway
		if (sliderChangedEvent)
		{
			return;
		}

		sliderChangedEvent = true;
		int newValue = (int)System.Math.Round(value);
		this.inputField.text = newValue.ToString();

		HandleButtons(newValue);
		sliderChangedEvent = false;
	}

	private void HandleButtons(int sliderValue)
	{
		// With only a single item possible, every stepping button is disabled.
		if ((sliderValue == 1) && (GetSliderMaxValue() == 1))
		{
			ButtonUtils.ChangeButtonType(ButtonType.Disabled, minusButton);
			ButtonUtils.ChangeButtonType(ButtonType.Disabled, plusButton);
			ButtonUtils.ChangeButtonType(ButtonType.Disabled, maxButton);
		}
		else
		{
            if(sliderValue <= slider.minValue)
			{
				ButtonUtils.ChangeButtonType(ButtonType.Disabled, minusButton);
			}
			else
			{
				ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, minusButton);
			}

			if(sliderValue >= slider.maxValue)
			{
				ButtonUtils.ChangeButtonType(ButtonType.Disabled, plusButton);
				ButtonUtils.ChangeButtonType(ButtonType.Disabled, maxButton);
			}
			else
			{
				ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, plusButton);
				ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, maxButton);
			}
		}

		// The use button needs at least one item chosen.
		ButtonUtils.ChangeButtonType(sliderValue >= 1 ? ButtonType.PrimaryActive : ButtonType.Disabled, useButton);
	}

	public void OnPlusClick()
	{
		int currentValue = GetSliderValue();

		if (currentValue < GetSliderMaxValue())
		{
			slider.value = currentValue + 1;
		}
	}

	public void OnMinusClick()
	{
		int currentValue = GetSliderValue();

		if (currentValue > GetSliderMinValue())
		{
			slider.value = currentValue - 1;
		}
	}

	public void OnMaxClick()
	{
		slider.value = GetSliderMaxValue();
	}

	private void OnUseClick()
	{
		// The chosen quantity is taken from the rounded slider value.
		useItemTask.SetItemQuantity(GetSliderValue());

		if (!useItemTask.Execute())
		{
			LogUtils.LogWarning("Failed to use item: " + item.Name);

			string title = LanguageContext.GetScriptLanguageEntry("error_text");
			string description = LanguageContext.GetScriptLanguageEntry("shop_item_use_error");
            NotificationBox.Show(title, description, NotificationStyle.Attention, NotificationBoxDisplayType.Verbose, new NotificationButtonStyle[] { NotificationButtonStyle.DefaultButtonOk });
        }
		else
		{
			//play SFX
			SoundManager.instance.PlayItemUsePressSFX();
            // The parent updates its entry for this subtype before the panel closes, since
            // OnDisable clears parent, item and the task.
            parent.UpdateItemComponent(item.Subtype);
			ActivityManager.Back(false);
		}
	}

	public void OnBackClick()
	{
		ActivityManager.Back(false);
	}
}
