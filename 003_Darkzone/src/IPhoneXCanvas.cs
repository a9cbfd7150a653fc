/*
 * At Start, reduces the screen size to an aspect ratio. For any of the three listed ratios, it
 * sets the game canvas scaler's width-or-height match to 0.7.
 */
using MeltaTro.Scene;
using System;
using UnityEngine;
using UnityEngine.UI;

public class IPhoneXCanvas : MonoBehaviour
{

    public float offsetSide = 90;
    public float offsetBottom = 10;
    private float TALL_CANVAS_SCALER = 0.7f;

    private void Start ()
    {
        var ratio = GetAspectRatio (Screen.width, Screen.height);
        LogUtils.Log ("aspectRatio.x = " + ratio.x + " aspectRatio.y = " + ratio.y);

        bool extraTallResolution = (ratio.x == 2 && ratio.y == 1) || (ratio.x == 13 && ratio.y == 6) ||
            (ratio.x == 257 && ratio.y == 125); // https://en.wikipedia.org/wiki/List_of_display_resolutions

        if (extraTallResolution)
        {
            var canvasScaler = GameScene.Get().GetCanvas().GetComponent<CanvasScaler> ();
            canvasScaler.matchWidthOrHeight = TALL_CANVAS_SCALER;
        }
    }

    /// <summary>
    /// Finds the smallest multiplier at which width/height times the multiplier, rounded to two
    /// decimals, is a whole number; e.g. 1920x1080 gives 1.777…, which first lands on 16.00 at pass
    /// 9, returning (16, 9).
    /// </summary>
    private static Vector2 GetAspectRatio(int x, int y)
    {
        float val = ((float)x / y);
        int pass = 0; 
        do 
        { 
            pass++;
        } 
        while ((System.Math.Round(val * pass, 2) != Mathf.RoundToInt(val * pass))); 
        return new Vector2((float)System.Math.Round(val * pass, 2), pass);
    }

    private void ShrinkPlayableArea(float offsetSide, float offsetBottom)
    {
        var rect = GetComponent<RectTransform>();
        rect.offsetMin = new Vector2(offsetSide, offsetBottom);
        rect.offsetMax = new Vector2(-offsetSide, rect.offsetMax.y);
    }
}
