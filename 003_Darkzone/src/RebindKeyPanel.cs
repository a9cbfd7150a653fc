/*
 * Panel that waits for the player to press a key to bind. Initialise stores the row, picks the
 * message and caches every KeyCode value; Update then polls every frame and passes the first valid
 * key pressed, with the modifiers held, to the row's OnKeyChanged. Unbind sends KeyCode.None with
 * no modifiers, and Cancel clears the highlight and goes back.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.UI;
using TranslateAttribute = BelsaNex.ClientUnity.Localization.Translate.TranslateAttribute;

public class RebindKeyPanel : WindowPanel
{
	[Translate("{0} is currently bound to '{1}', press any key to bind this to a new key.")]
	public const string currentlyBoundKey = "currently_bound_key";

	[Translate("Press any key to bind this action.")]
	public const string pressAndBindKey = "press_and_bind_key";

	public Text messageString;

	KeybindingComponent parent;

	public void Initialise( string action, string usedBy, KeybindingComponent parent, bool isNone)
	{
		this.parent = parent;

		if( isNone)
		{
			// pressAndBindKey has no placeholders, so string.Format ignores the extra arguments.
			messageString.text = string.Format( BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry( pressAndBindKey), action, usedBy);
		}
		else
		{
			messageString.text = string.Format( BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry( currentlyBoundKey), action, usedBy);
		}
    
		// Cached once because GetKeyDown scans this array on every key press; Initialise must run
		// before the first press.
		allKeyCodes = ( KeyCode[]) System.Enum.GetValues( typeof( KeyCode));

	}

    public void Update()
    {
        // Detect key press
        KeyCode key = GetKeyDown();

		if( key != (KeyCode.None))
		{
			this.parent.OnKeyChanged( key, KeybindModifier.GetModifiersFromFlags( KeybindModifier.GetKeyModifierFlags()));

			ResetComponentColor();
		}
    }

	KeyCode[] allKeyCodes;

	public KeyCode GetKeyDown()
	{
		// Frames with no new key press return early without scanning every KeyCode.
		if( !UnityEngine.Input.anyKeyDown)
		{
			return KeyCode.None;
		}

		// If several valid keys are pressed in one frame, the first in KeyCode enum order wins.
		foreach( KeyCode code in allKeyCodes)
		{
			if( !KeybindValidTypes.IsValid( code))
			{
				continue;
			}

			if( UnityEngine.Input.GetKeyDown( code))
			{
				return code;
			}
		}

		return KeyCode.None;
	}

	public void OnEnable()
	{
	}

	public void OnDisable()
	{
	}

	public void OnUnbindClick()
	{
		ResetComponentColor();
		// KeyCode.None with null modifiers tells the row to clear its binding.
		this.parent.OnKeyChanged( KeyCode.None, null);
	}

	public void OnCancelClick()
	{
		ResetComponentColor();
		ActivityManager.Back();
	}

	public override bool BlockInput()
	{
		return true;
	}

	public void ResetComponentColor()
	{
		this.parent.GetComponent<UnityEngine.UI.Image>().color = new Color( 0f, 0f, 0f, 0f);
	}
}
