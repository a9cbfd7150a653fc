/*
 * Switches a Unity UI button between visual styles picked by a ButtonType value. ChangeButtonType
 * sorts the type into one of three groups: disabled and not clickable, disabled-looking but still
 * clickable, or active. Each path sets interactable, recolors the first Text label, swaps the
 * Image sprite through GetSprite, and then rewrites the button's ColorBlock tint. GetSprite maps
 * each handled type to a sprite name and loads it through ResourceManager, throwing for any type
 * it has no case for.
 */
using UnityEngine.UI;

public static class ButtonUtils {
	public static void ChangeButtonType(ButtonType buttonType, Button button) {
		// These five types make the button non-interactable, so picking GrayGloss or
		// CommunicationsAssistAllDisabled also blocks clicks, not just changes the look.
		if ((buttonType == ButtonType.DisabledSmall) || (buttonType == ButtonType.Disabled) || (
			    buttonType == ButtonType.StraightEdgeDisabled) || (buttonType == ButtonType.GrayGloss) || (buttonType == ButtonType.CommunicationsAssistAllDisabled)) {
			ChangeToDisabledButtonType(buttonType, button, false);
		} else if ((buttonType == ButtonType.DisabledActiveSmall) || (buttonType == ButtonType.DisabledActive)) {
			// The DisabledActive types get the disabled sprite and inactive label color but stay
			// clickable; for example, DisabledActiveSmall loads the same sprite as DisabledSmall.
			ChangeToDisabledButtonType(buttonType, button, true);
		} else {
			// Every remaining type takes the active path, including types GetSprite has no case
			// for, which then throw ArgumentException there if the button has an Image.
			ChangeToActiveButtonType(buttonType, button);
		}
	}

	private static void ChangeToActiveButtonType(ButtonType type, Button button) {
		button.interactable = true;

		// GetComponentInChildren searches the button itself and then its children, so only the
		// first Text found is recolored.
		var label = button.GetComponentInChildren<Text>();
		if (label != null) {
			label.color = UnityEngine.Color.white;
		}

		// The Image is looked up only on the button's own GameObject; without one, the sprite is
		// left unchanged and GetSprite is never called.
		var image = button.gameObject.GetComponent<Image>();
		if (image != null) {
			image.sprite = GetSprite(type);
		}

		// The tint is applied after the sprite swap, so hovering and pressing darken the new
		// sprite.
		StandardSettings(button);
	}

	private static void ChangeToDisabledButtonType(ButtonType type, Button button, bool interactable) {
		button.interactable = interactable;

		var label = button.GetComponentInChildren<Text>();
		if (label != null) {
			label.color = TextUtils.inactiveColor;
		}

		var image = button.gameObject.GetComponent<Image>();
		if (image != null) {
			image.sprite = GetSprite(type);
		}

		// Using the all-white tint here means an interactable DisabledActive button gives no hover
		// or press feedback.
		DisabledSettings(button);
	}

	public static void StandardSettings(Button button) {
		// ColorBlock is a struct, so it is copied out, edited, and only takes effect when assigned
		// back to button.colors.
		var cb = button.colors;
		cb.disabledColor = UnityEngine.Color.white;
		cb.normalColor = UnityEngine.Color.white;
		// Hover and press share one gray tint, so a press looks the same as a hover.
		cb.highlightedColor = TextUtils.RGBToColor(156, 152, 152);
		cb.pressedColor = TextUtils.RGBToColor(156, 152, 152);
		button.colors = cb;
	}

	public static void DisabledSettings(Button button) {
		var cb = button.colors;
		cb.disabledColor = UnityEngine.Color.white;
		cb.normalColor = UnityEngine.Color.white;
		cb.highlightedColor = UnityEngine.Color.white;
		cb.pressedColor = UnityEngine.Color.white;
		button.colors = cb;
	}

	public static UnityEngine.Sprite GetSprite(ButtonType buttonType) {
		// Every case either assigns a name or throws, so the empty starting value never reaches
		// ResourceManager.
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
			// Both types share the regular disabled sprite; only the interactable flag set in
			// ChangeButtonType tells them apart.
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
			case ButtonType.Orange:
				spriteName = "button_orange_reg";
				break;
			case ButtonType.OrangeLarge:
				spriteName = "button_orange_lg";
				break;
			case ButtonType.RedLarge:
				spriteName = "button_red_lg";
				break;
			case ButtonType.GoldGloss:
				spriteName = "button_gold_gloss";
				break;
			case ButtonType.GrayGloss:
				spriteName = "button_gray_gloss";
				break;
			case ButtonType.AllianceEnabled:
				spriteName = "button_alliance_reg";
				break;
			case ButtonType.TinyFantasy:
				spriteName = "button_tiny_fantasy";
				break;
			case ButtonType.BadassBlack:
				spriteName = "button_badass_black";
				break;
			case ButtonType.Tertiary:
				spriteName = "button_tertiary_reg";
				break;
			case ButtonType.CommunicationsAssistAll:
				spriteName = "button_communications_assistall";
				break;
			case ButtonType.CommunicationsAssistAllDisabled:
				spriteName = "button_communications_assistall_disabled";
				break;
			case ButtonType.Action:
				spriteName = "button_action";
				break;
			case ButtonType.Blue:
				spriteName = "button_blue";
				break;
			case ButtonType.BlueButton:
				spriteName = "button_blue_button";
				break;
			case ButtonType.BlueRounded:
				spriteName = "button_blue_rounded";
				break;
			case ButtonType.Danger:
				spriteName = "button_danger";
				break;
			case ButtonType.DefaultInvertedActive:
				spriteName = "button_default_inverted_active";
				break;
			case ButtonType.EmblemOverlayNull:
				spriteName = "button_emblem_overlay_null";
				break;
			case ButtonType.GreenLight:
				spriteName = "button_green_light";
				break;
			case ButtonType.GreyMediumAction:
				spriteName = "button_grey_medium_action";
				break;
			case ButtonType.Highlighted:
				spriteName = "button_highlighted";
				break;
			case ButtonType.Negative:
				spriteName = "button_negative";
				break;
			case ButtonType.NeutralLines:
				spriteName = "button_neutral_lines";
				break;
			case ButtonType.Normal:
				spriteName = "button_normal";
				break;
			case ButtonType.OFF:
				spriteName = "button_off";
				break;
			case ButtonType.OrangeButtonActive:
				spriteName = "button_orange_button_active";
				break;
			case ButtonType.dark_gray:
				spriteName = "button_dark_gray";
				break;
			case ButtonType.gray:
				spriteName = "button_gray";
				break;
			default:
				// Any enum value without a case lands here, and the message includes that value's
				// name.
				throw new System.ArgumentException("Button Type not found! " + buttonType);
		}

		return ResourceManager.GetButtonSpriteResource(spriteName);
	}
}
