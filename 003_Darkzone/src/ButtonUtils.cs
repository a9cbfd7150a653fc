using UnityEngine.UI;

/// <summary>
/// Applies a ButtonType's interactable flag, label colour, sprite and colour tint to a Unity UI
/// Button.
/// </summary>
public static class ButtonUtils {
	public static void ChangeButtonType(ButtonType type, Button button) {
		// Plain disabled types switch interaction off. DisabledActive types look disabled but stay
		// clickable. Every other type takes the active path.
		if ((type == ButtonType.DisabledSmall) || (type == ButtonType.Disabled) || (
			    type == ButtonType.StraightEdgeDisabled)) {
			ChangeToDisabledButtonType(type, button, false);
		} else if ((type == ButtonType.DisabledActiveSmall) || (type == ButtonType.DisabledActive)) {
			ChangeToDisabledButtonType(type, button, true);
		} else {
			ChangeToActiveButtonType(type, button);
		}
	}

	private static void ChangeToActiveButtonType(ButtonType type, Button button) {
		button.interactable = true;

		var text = button.GetComponentInChildren<Text>();
		if (text != null) {
			text.color = UnityEngine.Color.white;
		}

		var image = button.gameObject.GetComponent<Image>();
		if (image != null) {
			image.sprite = GetSprite(type);
		}

		StandardSettings(button);
	}

	private static void ChangeToDisabledButtonType(ButtonType type, Button button, bool interactable) {
		button.interactable = interactable;

		var text = button.GetComponentInChildren<Text>();
		if (text != null) {
			text.color = TextUtils.inactiveColor;
		}

		var image = button.gameObject.GetComponent<Image>();
		if (image != null) {
			image.sprite = GetSprite(type);
		}

		DisabledSettings(button);
	}

	public static void StandardSettings(Button button) {
		var cb = button.colors;
		// White tints leave the sprite as drawn. Only hover and press darken it.
		cb.disabledColor = UnityEngine.Color.white;
		cb.normalColor = UnityEngine.Color.white;
		cb.highlightedColor = TextUtils.RGBToColor(156, 152, 152);
		cb.pressedColor = TextUtils.RGBToColor(156, 152, 152);
		button.colors = cb;
	}

	/// <summary>
	/// All tints are white, so a clickable disabled-looking button shows no hover or press change.
	/// </summary>
	public static void DisabledSettings(Button button) {
		var cb = button.colors;
		cb.disabledColor = UnityEngine.Color.white;
		cb.normalColor = UnityEngine.Color.white;
		cb.highlightedColor = UnityEngine.Color.white;
		cb.pressedColor = UnityEngine.Color.white;
		button.colors = cb;
	}

	public static UnityEngine.Sprite GetSprite(ButtonType buttonType) {
		var spriteName = System.String.Empty;
		switch (buttonType) {
			case ButtonType.PrimaryActive:
				spriteName = "button_standard_reg_0";
				break;
			case ButtonType.PrimaryActiveSmall:
				spriteName = "button_standard_sm_0";
				break;
			case ButtonType.SecondaryActive:
				spriteName = "button_secondary_reg";
				break;
			case ButtonType.SecondaryActiveSmall:
				spriteName = "button_secondary_sm";
				break;
			case ButtonType.GreenActive:
				spriteName = "button_green_reg";
				break;
			case ButtonType.GreenActiveSmall:
				spriteName = "button_green_sm";
				break;
			case ButtonType.Disabled:
			case ButtonType.DisabledActive:
				spriteName = "button_disabled_reg";
				break;
			case ButtonType.DisabledSmall:
			case ButtonType.DisabledActiveSmall:
				spriteName = "button_disabled_sm";
				break;
			case ButtonType.GreenGlow:
				spriteName = "button_green_glow";
				break;
			case ButtonType.BlueGlow:
				spriteName = "button_blue_glow";
				break;
			case ButtonType.BlueHelpButton:
				spriteName = "button_hud_action_gethelp";
				break;
			case ButtonType.StraightEdgeActive:
				spriteName = "button_search_active";
				break;
			case ButtonType.StraightEdgeDisabled:
				spriteName = "button_textfield_disabled";
				break;
			// This throws after ChangeButtonType has already set interactable and the label
			// colour.
			default:
				throw new System.ArgumentException("Button Type not found! " + buttonType);
		}

		return ResourceManager.GetButtonSpriteResource(spriteName);
	}
}
