/*
 * Plays a click sound picked by the inspector-set button type whenever the sibling Button is
 * clicked. The listener is attached only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity refuses a second copy of this component on the same object, so a click cannot add a second
/// listener and play the sound twice.
/// </summary>
[DisallowMultipleComponent]
public class ButtonManager : MonoBehaviour
{
	/// <summary>
	/// Silent has no branch in OnButtonClick, so a button of that type plays no sound.
	/// </summary>
	public enum ButtonType
	{
		Button,
		Tab,
		WindowOpen,
		WindowClose,
		Buy,
		Use,
		CollectReward,
		CollectResource,
		Silent,
		Craft,
		Equip,
		Unequip,
		Disassemble,
		OpenLoot
	}

	public ButtonType buttonType;

	private Button button = null;

	public void Awake()
	{
		// The Button must sit on the same GameObject; if it is missing, only an error is logged.
		button = gameObject.GetComponent<Button>();
		
		if (button == null)
		{
			LogUtils.LogError("Missing Button on " + gameObject.name + "!");
		}
	}

	public void OnEnable()
	{
		// Pairs with OnDisable so that re-enabling the object does not stack duplicate listeners.
		button.onClick.AddListener(OnButtonClick);
	}

	public void OnDisable()
	{
		button.onClick.RemoveListener(OnButtonClick);
	}

	public void OnButtonClick()
	{
		// No sound manager means no sound; the click itself is still handled by other listeners.
		if (SoundManager.instance == null)
		{
			return;
		}

		if (buttonType == ButtonType.Button)
		{
			SoundManager.instance.PlayButtonPressSFX();
		}

		if (buttonType == ButtonType.Tab)
		{
			SoundManager.instance.PlayTabPressSFX();
		}

		// Window buttons play two sounds together: the window sound and the generic press.
		if(buttonType == ButtonType.WindowOpen)
		{
			SoundManager.instance.PlayWindowOpenSFX();
			SoundManager.instance.PlayButtonPressSFX();
		}

		if(buttonType == ButtonType.WindowClose)
		{
			SoundManager.instance.PlayWindowCloseSFX();
			SoundManager.instance.PlayButtonPressSFX();
		}

		if (buttonType == ButtonType.Buy)
		{
			SoundManager.instance.PlayBuyPressSFX();
		}

		if (buttonType == ButtonType.Use)
		{
			SoundManager.instance.PlayItemUsePressSFX();
		}

		if (buttonType == ButtonType.CollectReward)
		{
			SoundManager.instance.PlayCollectRewardSFX();
		}

		if (buttonType == ButtonType.CollectResource)
		{
			SoundManager.instance.PlayCollectResourcesSFX();
		}

		if (buttonType == ButtonType.Craft)
		{
			SoundManager.instance.PlayItemCraftSFX();
		}

		if (buttonType == ButtonType.Equip)
		{
			SoundManager.instance.PlayItemEquipSFX();
		}

		if (buttonType == ButtonType.Unequip)
		{
			SoundManager.instance.PlayItemUnequipSFX();
		}

		if (buttonType == ButtonType.Disassemble)
		{
			SoundManager.instance.PlayItemDisassembleFX();
		}

		if (buttonType == ButtonType.OpenLoot)
		{
			SoundManager.instance.PlayItemLootboxSFX();
		}
	}
}
