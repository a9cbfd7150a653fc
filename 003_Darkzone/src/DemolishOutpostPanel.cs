/*
 * Shows a confirmation window for demolishing an outpost. setOutpostAndName must run before the
 * demolish button is clicked, because the click builds a DemolishCityTask from the stored
 * outpost's city. Cancelling simply closes the window.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using UnityEngine.UI;

/// <summary>
/// Asks whether an outpost should be demolished; confirming starts the outpost city's timed
/// demolition.
/// </summary>
public class DemolishOutpostPanel : WindowPanel
{
    public Text outpostName;
    public Button demolishButton;
    public Button cancelButton;

    private Structure outpost;

    public void Start()
    {
        demolishButton.onClick.AddListener(OnDemolishClick);
        cancelButton.onClick.AddListener(OnCancelClick);
    }

    public void setOutpostAndName(Structure outpost, string name)
    {
        this.outpost = outpost;
        outpostName.text = name;
    }

    public void OnDemolishClick()
    {
        BaseTask task = new DemolishCityTask(outpost.City);
        // The window closes only when the task succeeds. On failure it stays open and plays the
        // error sound.
        if (task.Execute())
        {
            ActivityManager.Close();
        }
        else
        {
            SoundManager.instance.PlayErrorSFX();
        }
    }

    public void OnCancelClick()
    {
        ActivityManager.Close();
    }

    public override bool BlockInput()
    {
        // Returning true makes the window block input while it is open.
        return true;
    }
}
