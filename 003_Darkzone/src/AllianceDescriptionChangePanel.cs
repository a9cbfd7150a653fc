/*
 * Lets the player edit their alliance's description. When the panel is enabled, the input is
 * filled from the current player's network alliance, and listeners are attached: one swaps a
 * validity sprite on every keystroke, and one blanks the field at end of edit if the text is
 * invalid or matches the stored description ignoring case. Confirm validates again and shows a
 * localized error if the text is invalid. Otherwise it runs an edit-description task and goes back
 * one activity on success. Listeners are added in OnEnable and cleared in OnDisable, so each
 * enable cycle registers them once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.UI;

public class AllianceDescriptionChangePanel : WindowPanel
{
    public InputField descriptionInput;
    public Image validInputImage;
    public Sprite validInputSprite;
    public Sprite invalidInputSprite;
    public Button confirmButton;

    /// <summary>
    /// Localization key looked up through LanguageContext for the error body that OnConfirmButton
    /// shows.
    /// </summary>
    [Translate("Invalid Alliance Description.")]
    public const string invalid_alliance_description = "invalid_alliance_description";

    public void Awake()
    {
        confirmButton.onClick.AddListener(OnConfirmButton);
    }

    void OnEnable()
    {
        SetupDescriptionTextHandler();
    }

    void OnDisable()
    {
        // RemoveAllListeners drops every runtime listener on these events, so re-enabling does not
        // stack duplicate handlers from SetupDescriptionTextHandler.
        descriptionInput.onValueChanged.RemoveAllListeners();
        descriptionInput.onEndEdit.RemoveAllListeners();
    }

    void SetupDescriptionTextHandler()
    {   
        // Listener for updating validity icon
        descriptionInput.onValueChanged.AddListener(delegate(string args)
        {
            ValidateDescriptionText(args);
        });

        // Listener for determining state of description
        descriptionInput.onEndEdit.AddListener(delegate(string args)
        {
            HandleDescriptionText(args);
        });

        Player current_player = Player.GetCurrentPlayer();
        Alliance alliance = current_player.NetworkAlliance;
        // The listeners are already attached when the text is set here, so the loaded description
        // goes through validation straight away. A null description becomes an empty string.
        descriptionInput.text = alliance.Description != null ? alliance.Description : string.Empty;
    }

    /// <summary>
    /// Returns the Alliance.IsValidDescription result and also sets the sprite, so every caller
    /// refreshes the icon as a side effect.
    /// </summary>
    private bool ValidateDescriptionText(string value)
    {
        if (Alliance.IsValidDescription(value))
        {
            validInputImage.sprite = validInputSprite;
            return true;
        }
        else
        {
            validInputImage.sprite = invalidInputSprite;
            return false;
        }    
    }

    void HandleDescriptionText(string value)
    {
        if (!ValidateDescriptionText(value))
        {
            // clear the result because what was put in to the field has been deemed to be wrong
            descriptionInput.text = string.Empty;
            return;
        }

        Player current_player = Player.GetCurrentPlayer();
        Alliance alliance = current_player.NetworkAlliance;
        // A case-insensitive match, such as "Hello" typed against a stored "hello", counts as
        // unchanged and the field is blanked.
        if (String.Compare(alliance.Description, value, ignoreCase:true) == 0)
        {
            descriptionInput.text = string.Empty;
        }
    }

    void OnConfirmButton()
    {
        string description = descriptionInput.text;
        if (!ValidateDescriptionText(description))
        {
            NotificationBox.Show(
                LanguageContext.GetScriptLanguageEntry("error_text"),
                LanguageContext.GetScriptLanguageEntry(invalid_alliance_description),
                NotificationStyle.Error);
            return;
        }

        // If Execute returns false, the panel stays open and only a warning is logged.
        BaseTask task = new AllianceEditDescriptionTask(description);
        if (task.Execute())
        {
            ActivityManager.Back();
        }
        else
        {
            LogUtils.LogWarning("Failed to Change description");
        }
    }

    public void OnCloseButton()
    {
        // Close returns to the home activity, while the back button only steps back one activity.
        ActivityManager.Home();
    }

    public void OnBackButton()
    {
        ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }

}
