/*
 * Help window that blocks input behind it and returns to the previous activity when closed.
 */
using BelsaNex.ClientUnity.Activity;
using UnityEngine;
 
public class DroneMissionTypeHelpPanel : WindowPanel
{
    public void OnCloseClick()
    {
        ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }
}
