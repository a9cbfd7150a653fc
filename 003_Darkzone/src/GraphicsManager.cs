/*
 * Keeps the game's graphics options in PlayerPrefs and applies them to Unity's Screen and
 * QualitySettings and to the brightness components on the HUD cameras. GetGraphicsSettings loads
 * the prefs into the shared savedSettings object. SaveSettings writes new values to both the prefs
 * and savedSettings, then calls ApplyGraphicsSettings, which reads only from savedSettings.
 * Brightness takes its own path: ApplyGraphicsSettings registers it through
 * GameClient.OnManagerInit, and ApplyBrightness can also be called directly for a live preview.
 * GraphicsPanel reaches savedSettings and these methods through the static instance.
 */
using BelsaNex.ClientUnity.Core;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GraphicsManager : MonoBehaviour
{
    // Saved player values to preferences
    public static readonly string fullscreenPrefKey = "Screenmanager Is Fullscreen mode";
    public static readonly string resWidthPrefKey = "Screenmanager Resolution Width";
    public static readonly string resHeightPrefKey = "Screenmanager Resolution Height";
    public static readonly string vsyncPrefKey = "VSync";
    public static readonly string anisotropicTexturesPrefKey = "AnisotropicTextures";
    public static readonly string antiAliasingPrefKey = "AntiAliasing";
    public static readonly string gameBrightness = "GameBrightness";

    /// <summary>
    /// Single in-memory copy of the last loaded or saved values. ApplyGraphicsSettings reads only
    /// from it, and GraphicsPanel compares its controls against it, so it must be filled before any
    /// apply or comparison.
    /// </summary>
    public GraphicsSettings savedSettings;
    /// <summary>
    /// Static handle that GraphicsPanel reads for savedSettings, SaveSettings and ApplyBrightness.
    /// </summary>
    public static GraphicsManager instance;

    private void Awake()
    {
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Reapplies everything from savedSettings; the scene and load mode arguments are not used.
    /// </summary>
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        ApplyGraphicsSettings();
    }

    /// <summary>
    /// Defaults when a key is missing: fullscreen on (1), width and height 0, and vsync,
    /// anti-aliasing and anisotropic filtering off. The 0 size is what makes ApplyGraphicsSettings
    /// leave the current resolution alone.
    /// </summary>
    private void GetGraphicsSettings()
    {
        var isFullscreen = PlayerPrefs.GetInt(fullscreenPrefKey, 1) == 1;
        int resWidth = PlayerPrefs.GetInt(resWidthPrefKey, 0);
        int resHeight = PlayerPrefs.GetInt(resHeightPrefKey, 0);
        var vsync = PlayerPrefs.GetInt(vsyncPrefKey, 0) == 1;
        var antiAliasing = PlayerPrefs.GetInt(antiAliasingPrefKey, 0) == 1;
        var anisotropicTextures = PlayerPrefs.GetInt(anisotropicTexturesPrefKey, 0) == 1;
        // Qualified with the class name because the local variable shadows the static key field.
        // No default is passed, so a missing key reads as 0.
        var gameBrightness = PlayerPrefs.GetFloat(GraphicsManager.gameBrightness);

        // The argument order matches SetValues: fullscreen, width, height, vsync, anti-aliasing,
        // anisotropic, brightness.
        savedSettings.SetValues(isFullscreen, resWidth, resHeight, vsync, antiAliasing, anisotropicTextures,gameBrightness);
    }

    private void ApplyGraphicsSettings()
    {
        // A zero width or height means no size has been saved, so the screen is left as it is. For
        // example, a first run with no prefs reads 0 x 0 and skips this call, and the saved
        // fullscreen flag is then not applied either, because it only travels through
        // SetResolution.
        if (savedSettings.ResolutionWidth != 0 && savedSettings.ResolutionHeight != 0)
        {
            Screen.SetResolution(savedSettings.ResolutionWidth, savedSettings.ResolutionHeight, savedSettings.Fullscreen);
        }

        // vSyncCount 1 waits for every vertical blank; 0 renders unsynced.
        QualitySettings.vSyncCount = savedSettings.Vsync ? 1 : 0;
        QualitySettings.anisotropicFiltering = savedSettings.AnisotropicTextures ? AnisotropicFiltering.ForceEnable : AnisotropicFiltering.Disable;
        // Anti-aliasing is all or nothing here: on means 8 MSAA samples, off means none.
        QualitySettings.antiAliasing = savedSettings.AntiAliasing ? 8 : 0;

        // Brightness goes through a callback. The lambda ignores the manager it receives and reads
        // savedSettings.Brightness when it is invoked, so it uses the value current at that
        // moment, not the value at registration.
        GameClient.OnManagerInit((IGameManager gameManager) => ApplyBrightness(savedSettings.Brightness));
    }

    /*
    *   Saves the values from the current settings menu to the player prefs then to ApplyGraphicsSettings()
    */
    public void SaveSettings (bool fullscreen, int resolutionWidth, int resolutionHeight, bool isVsyncOn, bool isAnisotropicTexturesOn, bool isAntiAliasingOn, float brightnessValue)
    {
        // Booleans are stored as 1 or 0 ints, the same encoding that GetGraphicsSettings decodes
        // with == 1.
        PlayerPrefs.SetInt(fullscreenPrefKey, fullscreen ? 1 : 0);
        PlayerPrefs.SetInt(resWidthPrefKey, resolutionWidth);
        PlayerPrefs.SetInt(resHeightPrefKey, resolutionHeight);
        PlayerPrefs.SetInt(vsyncPrefKey, isVsyncOn ? 1: 0);
        PlayerPrefs.SetInt(anisotropicTexturesPrefKey, isAnisotropicTexturesOn ? 1 : 0);
        PlayerPrefs.SetInt(antiAliasingPrefKey, isAntiAliasingOn ? 1 : 0);
        PlayerPrefs.SetFloat(GraphicsManager.gameBrightness, brightnessValue);

        // Prefs and savedSettings are updated together, so the panel's next comparison treats
        // these values as saved.
        savedSettings.SetValues(fullscreen, resolutionWidth, resolutionHeight, isVsyncOn, isAntiAliasingOn, isAnisotropicTexturesOn, brightnessValue);

        ApplyGraphicsSettings();
    }

    /* Get the camera components for the active cameras. Get the BrightnessZENMEZO component from
     * each camera and applies the value in the scripts parameters. */
    public void ApplyBrightness(float value)
    {
        // Brightness needs the HUD cameras. Without a UIController or HudStateManager the call
        // returns without doing anything, and the value is not kept here.
        UIController uiController = UIController.GetUIController();

        if (uiController == null)
        {
            return;
        }

        HudStateManager hudStateManager = uiController.mainHudPanel.hudStateManager;

        if (hudStateManager == null)
        {
            return;
        }

        // Each of the four cameras is handled on its own; a missing camera, or one without the
        // component, is skipped without affecting the others.
        ApplyCameraBrightness(hudStateManager.cityCamera, value);
        ApplyCameraBrightness(hudStateManager.worldCamera, value);
        ApplyCameraBrightness(hudStateManager.regionCamera, value);
        ApplyCameraBrightness(hudStateManager.uiCamera, value);
    }

    private static void ApplyCameraBrightness(Camera camera, float value)
    {
        // Unity's overloaded == also treats destroyed cameras as null here.
        if (camera == null || camera.gameObject == null)
        {
            return;
        }

        BrightnessZENMEZO brightnessComponent = camera.gameObject.GetComponent<BrightnessZENMEZO>();

        if (brightnessComponent != null)
        {
            // A disabled component is switched on so the value takes effect; this method never
            // switches it off.
            if (!brightnessComponent.enabled)
            {
                brightnessComponent.enabled = true;
            }

            brightnessComponent.brightness = value;
        }
    }
}
