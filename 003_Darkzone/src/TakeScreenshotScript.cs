/*
 * When keypad Enter is released, hides debugLauncherIcon and saves a screenshot named "screenshot"
 * plus a yyyy-MM-dd_HH-mm-ss local timestamp.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TakeScreenshotScript : MonoBehaviour
{

    public Image debugLauncherIcon;

    public TakeScreenshotScript()
    {
    }

    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.KeypadEnter))
        {
            // The icon is hidden before the capture and is not re-enabled here.
            if (debugLauncherIcon.enabled)
            {
                debugLauncherIcon.enabled = false;
            }

            // Screenshot will always be relative to where the app is run.
            ScreenCapture.CaptureScreenshot("screenshot" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".png");
        }
    }
}
