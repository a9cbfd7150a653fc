/*
 * Holds one snapshot of the graphics options and compares a candidate set against it. Values
 * change only through SetValues, which replaces all seven at once, or through SetFullscreen for
 * that one flag; the properties expose them read-only. DoSettingsMatch checks each option in turn
 * and returns false at the first difference.
 */
using UnityEngine;

/// <summary>
/// Until SetValues runs, every field holds its default: false, 0 or 0f.
/// </summary>
public class GraphicsSettings
{
    private bool vsync;
    private bool antiAliasing;
    private bool anisotropicTextures;
    private int resolutionWidth;
    private int resolutionHeight;
    private bool fullscreen;
    private float brightness;

    public bool Vsync
    {
        get
        {
            return vsync;
        }
    }

    public bool AntiAliasing
    {
        get
        {
            return antiAliasing;
        }
    }

    public bool AnisotropicTextures
    {
        get
        {
            return anisotropicTextures;
        }
    }

    public int ResolutionWidth
    {
        get
        {
            return resolutionWidth;
        }
    }

    public int ResolutionHeight
    {
        get
        {
            return resolutionHeight;
        }
    }

    public bool Fullscreen
    {
        get
        {
            return fullscreen;
        }
    }

    public float Brightness
    {
        get
        {
            return brightness;
        }
    }

    /// <summary>
    /// The parameter order is fullscreen, width, height, vsync, anti-aliasing, anisotropic,
    /// brightness. Swapping the neighbouring bools would still compile and would silently mix them
    /// up.
    /// </summary>
    public void SetValues(bool fullscreen, int resolutionWidth, int resolutionHeight, bool vsync, bool antiAliasing, bool anisotropicTextures, float brightness)
    {
        this.fullscreen = fullscreen;
        this.resolutionWidth = resolutionWidth;
        this.resolutionHeight = resolutionHeight;
        this.vsync = vsync;
        this.anisotropicTextures = anisotropicTextures;
        this.antiAliasing = antiAliasing;
        this.brightness = brightness;
    }

    /// <summary>
    /// Changes only the fullscreen flag; no prefs are written here.
    /// </summary>
    public void SetFullscreen(bool fullscreen)
    {
        this.fullscreen = fullscreen;
    }

    private bool DoesVsyncMatch(bool isOn)
    {
        return vsync == isOn;
    }

    private bool DoesAntiAliasingMatch(bool isOn)
    {
        return antiAliasing == isOn;
    }

    private bool DoesAnisotropicTexturesMatch(bool isOn)
    {
        return anisotropicTextures == isOn;
    }

    /// <summary>
    /// Both dimensions must agree. For example, a saved 1920 x 1080 against a candidate 1920 x 1200
    /// fails on height.
    /// </summary>
    private bool DoesResolutionMatch(int width, int height)
    {
        return resolutionHeight == height && resolutionWidth == width;
    }

    private bool DoesFullscreenMatch(bool isOn)
    {
        return fullscreen == isOn;
    }

    /// <summary>
    /// This is an exact float comparison, so 0.5f and 0.50001f count as different.
    /// </summary>
    private bool DoesBrightnessMatch(float value)
    {
        return brightness == value;
    }

    /// <summary>
    /// Height comes before width here, the reverse of SetValues. The checks short-circuit, so
    /// evaluation stops at the first mismatch.
    /// </summary>
    public bool DoSettingsMatch(bool vsync, bool antiAliasing, bool anisotropicTextures, int height, int width, bool fullscreen, float brightness)
    {
        if (!DoesVsyncMatch(vsync))
        {
            return false;
        }

        if (!DoesAntiAliasingMatch(antiAliasing))
        {
            return false;
        }

        if (!DoesAnisotropicTexturesMatch(anisotropicTextures))
        {
            return false;
        }

        if (!DoesResolutionMatch(width, height))
        {
            return false;
        }

        if (!DoesFullscreenMatch(fullscreen))
        {
            return false;
        }

        if (!DoesBrightnessMatch(brightness))
        {
            return false;
        }

        return true;
    }
}
