/*
 * Window panel with two button handlers, one closing through ActivityManager and one stepping
 * back; it blocks input.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using UnityEngine;

public class HelpPanel : WindowPanel
{
    public void ClosePanel()
    {
        ActivityManager.Close(true);
    }

    public void Back()
    {
        ActivityManager.Back();
    }


    public override bool BlockInput()
    {
        return true;
    }
}
