/*
 * Drives the graphics options screen. It fills the resolution list, copies savedSettings into the
 * controls each time the panel is enabled, and restyles the save button after every change. The
 * on/off state of the three checkboxes exists only as the sprite their Image shows, so
 * UpdateSaveButtonState and OnSaveClick both read it back by comparing that sprite with
 * checkboxOn. Brightness is previewed live through GraphicsManager.ApplyBrightness while the
 * slider moves, and the saved value is restored on disable. OnSaveClick passes the collected
 * values to GraphicsManager.SaveSettings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Settings panel. It compares the on-screen choices with GraphicsManager.instance.savedSettings
/// and styles the save button green only when they differ.
/// </summary>
public class GraphicsPanel : MonoBehaviour
{
    [SerializeField]
    public Dropdown windowedDropdown;

    [SerializeField]
    public Dropdown resolutionDropdown;

    [SerializeField]
    public Button vsyncCheckbox;

    [SerializeField]
    public Image vsyncImage;

    [SerializeField]
    public Text vsyncLabel;

    [SerializeField]
    public Button anisotropicTexturesCheckbox;

    [SerializeField]
    public Image anisotropicTexturesImage;

    [SerializeField]
    public Text anisotropicTexturesLabel;

    [SerializeField]
    public Button antiAliasingCheckbox;

    [SerializeField]
    public Image antiAliasingImage;

    [SerializeField]
    public Text antiAliasingLabel;

    [SerializeField]
    public Button saveButton;

    [SerializeField]
    public Sprite checkboxOn;

    [SerializeField]
    public Sprite checkboxOff;

    [SerializeField]
    public Slider brightnessSlider;

    /// <summary>
    /// Screen.resolutions filtered by height in Awake. Dropdown index i maps straight to
    /// resolutionList[i], so the dropdown options must be built from this list in this order.
    /// </summary>
    private List<Resolution> resolutionList = new List<Resolution>();

    /// <summary>
    /// The dropdown listeners are added before anything sets the dropdown values, so later value
    /// assignments that change the selection go through UpdateSaveButtonState.
    /// </summary>
    private void Awake()
    {
        if (windowedDropdown != null)
        {
            windowedDropdown.onValueChanged.AddListener((value) => FullscreenSet());
        }

        if (resolutionDropdown != null)
        {
            resolutionDropdown.onValueChanged.AddListener((value) => ResolutionSet());
        }

        // The list is filled here so it is ready when Start builds the dropdown from it.
        SetCustomResolutionsWithMinMax(Screen.resolutions);
    }

    void Start()
    {
        InitResolutionDropdown();
        // Unity runs OnEnable before Start, so the first SetupBrightness assignment happens before
        // this listener exists and does not trigger a preview. Later enables fire it if the slider
        // value changes.
        brightnessSlider.onValueChanged.AddListener((float sliderValue) => OnBrightnessValueChanged(sliderValue));
    }

    private void OnEnable()
    {
        // Each checkbox coroutine sets its sprite at once and then waits for the end of the frame
        // before restyling the save button. The direct UpdateSaveButtonState call below therefore
        // already sees the new sprites, and the button is styled again once the frame ends.
        SetupVsyncCheckbox();
        SetupAnisotropicTexturesCheckbox();
        SetupAntiAliasingCheckbox();
        // The windowed dropdown is taken from Screen.fullScreen, not from savedSettings, so any
        // difference between the two shows as an unsaved change.
        SetupWindowDropdown();
        SetupBrightness();
        UpdateSaveButtonState();
    }

    void OnDisable()
    {
        // Leaving the panel discards any previewed brightness by reapplying the saved value.
        GraphicsManager.instance.ApplyBrightness(GraphicsManager.instance.savedSettings.Brightness);
    }

    private void SetupWindowDropdown()
    {
        if (windowedDropdown != null)
        {
            // Index 0 means fullscreen and 1 means windowed; GetFullScreenSelection relies on the
            // same mapping.
            windowedDropdown.value = Screen.fullScreen ? 0 : 1;
        }
    }

    private void InitResolutionDropdown()
    {
        if (resolutionDropdown != null)
        {
            // The options are rebuilt from resolutionList so that labels and indices line up.
            resolutionDropdown.options.Clear();

            for (int i = 0; i < resolutionList.Count; i++)
            {
                var option = resolutionList[i];
                resolutionDropdown.options.Add(new Dropdown.OptionData(option.width + " x " + option.height));

                // Screen.resolutions can list the same size at several refresh rates, for example
                // 1920 x 1080 at 60 and 144 Hz, which gives two identical labels; the later match
                // wins. If no entry matches the current size, the dropdown keeps its previous
                // value.
                if (option.width == Screen.width && option.height == Screen.height)
                {
                    // Set dropdown to system's current resolution
                    resolutionDropdown.value = i;
                }
            }
            // The options were edited in place, so the caption must be refreshed to show the
            // selected label.
            resolutionDropdown.RefreshShownValue();
        }
    }

    private void SetupVsyncCheckbox()
    {
        StartCoroutine(SetVsyncCheckbox(GraphicsManager.instance.savedSettings.Vsync));
    }

    private void SetupAnisotropicTexturesCheckbox()
    {
        StartCoroutine(SetAnisotropicTexturesCheckbox(GraphicsManager.instance.savedSettings.AnisotropicTextures));
    }

    private void SetupAntiAliasingCheckbox()
    {
        StartCoroutine(SetAntiAliasingCheckbox(GraphicsManager.instance.savedSettings.AntiAliasing));
    }

    private void SetupBrightness()
    {
        brightnessSlider.value = GraphicsManager.instance.savedSettings.Brightness;
    }

    private void ToggleAnisotropicTexturesCheckbox()
    {
        // The current state is read from the sprite, and the opposite state is set.
        var isOn = anisotropicTexturesImage.sprite == checkboxOn;
        StartCoroutine(SetAnisotropicTexturesCheckbox(!isOn));
    }

    private void ToggleAntiAliasingCheckbox()
    {
        var isOn = antiAliasingImage.sprite == checkboxOn;
        StartCoroutine(SetAntiAliasingCheckbox(!isOn));
    }

    private void ToggleVsyncCheckbox()
    {
        var isOn = vsyncImage.sprite == checkboxOn;
        StartCoroutine(SetVsyncCheckbox(!isOn));
    }

    private IEnumerator SetVsyncCheckbox(bool setOn)
    {
        // The sprite and label colour are the visible state, and the sprite also serves as the
        // stored value.
        vsyncImage.sprite = setOn ? checkboxOn : checkboxOff;
        vsyncLabel.color = setOn ? Color.white : TextUtils.secondary1Color;
        // The save button is restyled only after the frame ends.
        yield return new WaitForEndOfFrame();
        UpdateSaveButtonState();
    }

    private IEnumerator SetAnisotropicTexturesCheckbox(bool setOn)
    {
        anisotropicTexturesImage.sprite = setOn ? checkboxOn : checkboxOff;
        anisotropicTexturesLabel.color = setOn ? Color.white : TextUtils.secondary1Color;
        yield return new WaitForEndOfFrame();
        UpdateSaveButtonState();
    }

    private IEnumerator SetAntiAliasingCheckbox(bool setOn)
    {
        antiAliasingImage.sprite = setOn ? checkboxOn : checkboxOff;
        antiAliasingLabel.color = setOn ? Color.white : TextUtils.secondary1Color;
        yield return new WaitForEndOfFrame();
        UpdateSaveButtonState();
    }

    void FullscreenSet()
    {
        UpdateSaveButtonState();
    }

    void ResolutionSet()
    {
        UpdateSaveButtonState();
    }

    private void UpdateSaveButtonState()
    {
        bool isVsyncOn = vsyncImage.sprite == checkboxOn;
        bool isAnisotropicTexturesOn = anisotropicTexturesImage.sprite == checkboxOn;
        bool isAntiAliasingOn = antiAliasingImage.sprite == checkboxOn;
        try
        {
            var resolution = GetCurrentResolutionSelection();
            var isFullscreen = GetFullScreenSelection();
            var gameSettings = GraphicsManager.instance.savedSettings;
            // DoSettingsMatch takes height before width, the reverse of SetValues and
            // SaveSettings.
            var doAllSettingsMatch = gameSettings.DoSettingsMatch(isVsyncOn, isAntiAliasingOn, isAnisotropicTexturesOn, resolution.height, resolution.width, isFullscreen,brightnessSlider.value);
            // Any difference styles the button GREEN; a full match turns it OFF.
            StyleSaveButton(!doAllSettingsMatch);
        }
        catch (ArgumentOutOfRangeException e)
        {
            // The List indexer throws when the dropdown value is outside resolutionList. For
            // example, index 0 on an empty list throws when no resolution passed the height
            // filter. The exception is rethrown with the index and count in its message.
            throw new ArgumentOutOfRangeException($"Invalid resolution Index [index={resolutionDropdown.value}, Count={resolutionList.Count}]",e);
        }
    }

    private Resolution GetCurrentResolutionSelection()
    {
        if (resolutionDropdown != null)
        {
            // There is no bounds check here; an out-of-range index surfaces as
            // ArgumentOutOfRangeException in the callers.
            return resolutionList[resolutionDropdown.value];
        } 
        // Without a dropdown the saved size is used, so the resolution never counts as changed.
        return new Resolution{ width = GraphicsManager.instance.savedSettings.ResolutionWidth, height=GraphicsManager.instance.savedSettings.ResolutionHeight };
    }

    private bool GetFullScreenSelection()
    {
        // Without a dropdown the saved flag is used, so fullscreen never counts as changed.
        return windowedDropdown != null ? windowedDropdown.value == 0 : GraphicsManager.instance.savedSettings.Fullscreen;
    }

    private void StyleSaveButton(bool isEnabled)
    {
        ButtonType buttonType = isEnabled ? ButtonType.GREEN : ButtonType.OFF;
        ButtonUtils.ChangeButtonType(buttonType, saveButton);
    }

    public void OnVsyncClick()
    {
        ToggleVsyncCheckbox();
    }

    public void OnAnisotropicTexturesClick()
    {
        ToggleAnisotropicTexturesCheckbox();
    }

    public void OnAntiAliasingClick()
    {
        ToggleAntiAliasingCheckbox();
    }

    //Set which resolutions appear with minimum height and width
    private void SetCustomResolutionsWithMinMax(Resolution[] resolutions)
    {
        // Keeps heights from 768 to 1200 inclusive, in Screen.resolutions order. For example, 1280
        // x 720 and 2560 x 1440 are dropped, while 1920 x 1080 and 1920 x 1200 are kept. Width is
        // not checked.
        for(int i = 0; i < resolutions.Length; i++)
        {
            if (resolutions[i].height < 768)
            {
                continue;
            }

            if (resolutions[i].height > 1200)
            {
                continue;
            }

            resolutionList.Add(resolutions[i]);
        }
    }

    public void OnSaveClick()
    {
        bool isVsyncOn = vsyncImage.sprite == checkboxOn;
        bool isAnisotropicTexturesOn = anisotropicTexturesImage.sprite == checkboxOn;
        bool isAntiAliasingOn = antiAliasingImage.sprite == checkboxOn;

        try
        {
            var resolution = GetCurrentResolutionSelection();
            var isFullscreen = GetFullScreenSelection();
            // SaveSettings writes the prefs, updates savedSettings and applies them.
            GraphicsManager.instance.SaveSettings(isFullscreen, resolution.width, resolution.height, isVsyncOn, isAnisotropicTexturesOn, isAntiAliasingOn, brightnessSlider.value);

        }
        catch (ArgumentOutOfRangeException e)
        {
            throw new ArgumentOutOfRangeException($"Invalid resolution Index [index={resolutionDropdown.value}, Count={resolutionList.Count}] Current Resolution: {Screen.currentResolution}", e);
        }

        // Runs after saving, when the controls match savedSettings, so the button returns to OFF.
        UpdateSaveButtonState();
    }

    private void OnBrightnessValueChanged(float sliderValue)
    {
        // Brightness is applied at once as a preview; only OnSaveClick stores it.
        GraphicsManager.instance.ApplyBrightness(sliderValue);
        UpdateSaveButtonState();
    }

    /// <summary>
    /// While the slider is held, the panel background blur is hidden with HideOut, and
    /// OnBrightnessPointerUp brings it back with HideIn. Both do nothing when there is no
    /// UIController or blur.
    /// </summary>
    public void OnBrightnessPointerDown()
    {
        UIController uiController = UIController.GetUIController();

        if (uiController != null && uiController.panelBackgroundBlur != null)
        {
            uiController.panelBackgroundBlur.HideOut();
        }
    }

    public void OnBrightnessPointerUp()
    {
        UIController uiController = UIController.GetUIController();

        if (uiController != null && uiController.panelBackgroundBlur != null)
        {
            uiController.panelBackgroundBlur.HideIn();
        }
    }
}
