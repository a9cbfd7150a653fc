/*
 * Shows the explanation for a realm's closed state and population tier. Init sets the closed panel
 * from the flag and turns on the one tier panel that matches the population, or none if no value
 * matches. The back button returns to the previous activity.
 */
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class RegionStatusInfoPanel : WindowPanel
{
    public GameObject closedPanel;

    public GameObject lowPanel;

    public GameObject mediumPanel;

    public GameObject highPanel;

    public GameObject veryHighPanel;

    public void BackOnClick()
    {
        ActivityManager.Back();
    }

    public void Init(bool isClosed, RealmPopulation populationType)
    {
        closedPanel.SetActive(isClosed);
        lowPanel.SetActive(populationType == RealmPopulation.Low);
        mediumPanel.SetActive(populationType == RealmPopulation.Medium);
        highPanel.SetActive(populationType == RealmPopulation.High);
        veryHighPanel.SetActive(populationType == RealmPopulation.VeryHigh);
    }

    public override bool BlockInput()
    {
        return true;
    }
}
