/*
 * Shows the confirmation for breaking down one gear item and carries it out. SetWindow must be
 * called first: it keeps the gear, sets its localized name and builds one reward row for each item
 * that GetGearDisassembleRewards returns. The disassemble button hands the same gear to an
 * ItemDisassembleTask. On success it plays the disassemble sound and steps back twice; on failure
 * it plays the error sound. Cancel steps back once.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks to confirm breaking a gear item down and lists the components it gives back.
/// </summary>
public class GearDisassemblePanel : WindowPanel
{
    public Text gearName;
    public GameObject rewardsList;
    public GameObject rewardItemComponent;
    public Button disassembleButton;
    public Button cancelButton;

    private Item gear;
    private List<GameObject> rewardElements = new List<GameObject>();

    public void OnEnable()
    {
        // Listeners are added here and removed in OnDisable, so each enable leaves one handler per
        // button and a reopened panel does not act twice.
        disassembleButton.onClick.AddListener(OnDisassembleClick);
        cancelButton.onClick.AddListener(OnCancelClick);
    }

    public void OnDisable()
    {
        disassembleButton.onClick.RemoveListener(OnDisassembleClick);
        cancelButton.onClick.RemoveListener(OnCancelClick);
    }

    public void SetWindow(Item gear)
    {
        this.gear = gear;
        gearName.text = LanguageContext.GetServerLanguageEntry(gear.Name);

        // Rows from the previous gear are destroyed before the new ones are built; otherwise they
        // would pile up across calls.
        UnityUtils.ClearGameObjectList(rewardElements);
        List<Item> rewards = gear.GetGearDisassembleRewards(gear);
        for (int i = 0; i < rewards.Count; i++)
        {
            GameObject element = UnityUtils.Instantiate2D(rewardItemComponent, rewardsList, Vector3.one);
            element.GetComponent<RewardItemPanel>().Init(rewards[i]);
            rewardElements.Add(element);
        }
    }

    private void OnDisassembleClick()
    {
        ItemDisassembleTask task = new ItemDisassembleTask(gear);
        if (task.Execute())
        {
            SoundManager.instance.PlayItemDisassembleFX();
            // The gear is gone, so its view closes along with this confirmation.
            ActivityManager.Back();
            ActivityManager.Back();
        }
        else
        {
            SoundManager.instance.PlayErrorSFX();
        }
    }

    private void OnCancelClick()
    {
        ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }
}
