/*
 * Captures the screen into textures on request: TakeShot queues a receiver once and raises a flag,
 * and the next OnPostRender reads the screen once, hands the same texture to each queued receiver
 * and empties the queue. It also offers a channel-average grayscale copy and a small accumulator
 * for averaging colors.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenshotHelper : MonoBehaviour
{

    // Screenshot Stuff
    private bool takeScreenshot;
    /// <summary>
    /// Receivers waiting for the next capture; TakeShot skips a receiver that is already queued.
    /// </summary>
    private List<IScreenshotReceiver> imageRequests;

    public ScreenshotHelper()
    {
        this.imageRequests = new List<IScreenshotReceiver>();
    }

    /// <summary>
    /// ReadPixels copies from the active render target at full screen size, so the result depends
    /// on when it is called; OnPostRender calls it after the camera has rendered.
    /// </summary>
    public Texture2D GetCameraImage(Camera camera)
    {
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);

        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();

        return texture;
    }

    public void TakeShot(IScreenshotReceiver receiver)
    {
        Debug.Log("Taking a shot!");
        if (!imageRequests.Contains(receiver))
        {
            imageRequests.Add(receiver);
        }
        if (!this.takeScreenshot)
        {
            this.takeScreenshot = true;
        }
    }

    public Texture2D GetTextureOther()
    {
        Texture2D startShot = GetCameraImage(Camera.main.GetComponentInChildren<Camera>());

        try
        {
            Texture2D result = GrayscaleTexture(startShot);
            Debug.Log("Grayscaled");
            return result;
        }
        catch (System.Exception exc)
        {
            Debug.LogException(exc);
            return null;
        }
    }

    public Texture2D GrayscaleTexture(Texture2D texture)
    {
        Texture2D result = new Texture2D(texture.width, texture.height, TextureFormat.ARGB32, false);
        try
        {
            Color32[] pixels = texture.GetPixels32();

            for (int i = 0; i < pixels.Length; i++)
            {
                Color32 pixel = pixels[i];
                // Example: r 30, g 60, b 90 sum to 180, giving 60; the sum is at most 765, so the
                // average always fits a byte. Alpha is kept as it was.
                byte avg = (byte)((pixel.r + pixel.b + pixel.g) / 3);
                pixel.r = avg;
                pixel.g = avg;
                pixel.b = avg;
                pixels[i] = pixel;
            }
            result.SetPixels32(pixels);
            result.Apply();
        }
        catch (System.Exception exc)
        {
            Debug.LogException(exc);
        }
        return result;
    }

    public void OnPostRender()
    {
        if (takeScreenshot)
        {
            // The flag is cleared before capturing, so requests made in one frame share a single
            // capture.
            takeScreenshot = false;
            Texture2D shot = GetCameraImage(Camera.main);
            for (int i = 0; i < imageRequests.Count; i++) {
                var request = imageRequests[i];
                request.SetTexture(shot);
            }
            imageRequests.Clear();

        }
    }
}

/// <summary>
/// Sums color channels in ints, so many 255 values can be added without byte overflow; Blur then
/// replaces the sums with integer averages.
/// </summary>
public class BlurColor
{
    public int r;
    public int g;
    public int b;
    public int count;

    public BlurColor()
    {

    }

    /// <summary>
    /// Call before starting a new average, because Add and Blur both build on the stored sums.
    /// </summary>
    public void Reset()
    {
        this.r = 0;
        this.g = 0;
        this.b = 0;
        this.count = 0;
    }

    public void Add(Color32 color)
    {
        this.r += color.r;
        this.g += color.g;
        this.b += color.b;
        this.count++;
    }

    public void Blur()
    {
        // Integer division truncates: adding red values 10 and 21 gives 31, and 31 / 2 gives 15.
        this.r = this.r / this.count;
        this.g = this.g / this.count;
        this.b = this.b / this.count;
    }
}
