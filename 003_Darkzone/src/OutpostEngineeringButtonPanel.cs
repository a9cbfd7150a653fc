/*
 * Drives one outpost slot button in the outpost list. SetState picks the icon, background and
 * padlock visuals for the slot's state. The SetData methods store the outpost's name, level, map
 * coordinates, list position and troop count, with harvest or strategic figures added on top. The
 * getters hand these values back to callers, and GetOutpostType turns the state into localized
 * text. A click forwards the stored list index to the main HUD's outpost panel, so that index must
 * match the slot's position there.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Data;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;

public class OutpostEngineeringButtonPanel : MonoBehaviour 
{
	/// <summary>
	/// Only strategic, harvest, available and unavailable have visuals in SetState; empty falls to
	/// the default case and leaves the current sprites in place.
	/// </summary>
	public enum OutpostState
	{
		empty,
		strategic,
		harvest,
		available,
		unavailable
	}

	public OutpostState outpostState;
    public GameObject selectionFrame;
    public Image background;
    public Image Icon;
    public Button button;
    public Image padlockIcon;
    public Image demolishIcon;

    private string displayName;
    private int outpostLevel;
    private int outpostX;
    private int outpostY;
    private long productionValuePerHour;
    private long storageCapacity;
    /// <summary>
    /// Position of this button in the outpost panel's list, used as the selection key on click.
    /// </summary>
    private int listIndex;

    private long currentTroops;

    /// <summary>
    /// Set and read only through SetCity and GetCity.
    /// </summary>
    private MeltaTro.Data.City city;
    private long attackValue;
    private long unitCapacity;
 
	public void OnSelectButtonClick()
	{
        UIController currentUI = UIController.GetUIController();
        currentUI.mainHudPanel.outpostPanel.SelectOutpost(listIndex);
	}

    public void SetCity(MeltaTro.Data.City city)
    {
        this.city = city;
    }

    public MeltaTro.Data.City GetCity()
    {
        return this.city;
    }

    public void SetState(OutpostState outpostState)
	{
        MarchResources marchResources = ResourceManager.GetMarchResources();

        this.outpostState = outpostState;

        // Every state change clears the selection highlight.
        selectionFrame.gameObject.SetActive(false);

        switch (outpostState)
        {
            case OutpostState.strategic:
                Icon.gameObject.SetActive(true);
                Icon.sprite = marchResources.iconOutpostStrategic;
                background.sprite = marchResources.iconOutpostBackground;
                padlockIcon.gameObject.SetActive(false);
                demolishIcon.gameObject.SetActive(false);
                break;

            case OutpostState.harvest:
                Icon.gameObject.SetActive(true);
                Icon.sprite = marchResources.iconOutpostHarvest;
                background.sprite = marchResources.iconOutpostBackground;
                padlockIcon.gameObject.SetActive(false);
                demolishIcon.gameObject.SetActive(false);
                break;

            case OutpostState.available:
                Icon.gameObject.SetActive(false);
                // Slots without an outpost clear the icon sprite as well as hiding it.
                Icon.sprite = null;
                background.sprite = marchResources.iconOutpostBuildslotAvailable;
                padlockIcon.gameObject.SetActive(false);
                demolishIcon.gameObject.SetActive(false);
                break;

            case OutpostState.unavailable:
                Icon.gameObject.SetActive(false);
                Icon.sprite = null;
                background.sprite = marchResources.iconOutpostBuildslotUnavailable;
                // Only the unavailable slot shows the padlock, and the demolish icon is hidden in
                // every state handled here.
                padlockIcon.gameObject.SetActive(true);
                demolishIcon.gameObject.SetActive(false);
                break;
            default:
                break;
        }

        // The background is shrunk to 90% for every state, including empty and unhandled ones.
        background.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
    }

    public void SetData(string displayName, int outpostLevel, int coordX, int coordY, int listIndex, long currentTroops)
    {
        this.displayName = displayName;
		this.outpostLevel = outpostLevel;
        this.outpostX = coordX;
        this.outpostY = coordY;
        this.listIndex = listIndex;
        this.currentTroops = currentTroops;
    }

    public void SetDataHarvest(string displayName, int outpostLevel, int coordX, int coordY, int listIndex, long currentTroops, long productionValuePerHour, long storageCapacity)
    {
        // The harvest and strategic variants store their extra figures and then delegate the
        // shared fields to SetData. Figures of the other kind keep whatever an earlier call left,
        // or zero.
        this.productionValuePerHour = productionValuePerHour;
        this.storageCapacity = storageCapacity;
        SetData(displayName, outpostLevel, coordX, coordY, listIndex, currentTroops);
    }

    public void SetDataStrategic(string displayName, int outpostLevel, int coordX, int coordY, int listIndex, long currentTroops, long attackValue, long unitCapacity)
    {
        this.attackValue = attackValue;
        this.unitCapacity = unitCapacity;
        SetData(displayName, outpostLevel, coordX, coordY, listIndex, currentTroops);
    }

    public string GetName()
    {
        return this.displayName;
    }

    /// <summary>
    /// Overload that changes only the list index and leaves all other stored data as it was.
    /// </summary>
    public void SetData(int listIndex)
    {
        this.listIndex = listIndex;
    }

    public int GetLevel()
    {
        return this.outpostLevel;
    }

    public int GetX()
    {
        return outpostX;
    }

    public int GetY()
    {
        return outpostY;
    }

    public long GetAttackValue()
    {
        return this.attackValue;
    }

    public long GetUnitCapacity()
    {
        return this.unitCapacity;
    }

    public long GetProductionValue()
    {
        return this.productionValuePerHour;
    }

    public long GetStorageCapacity()
    {
        return this.storageCapacity;
    }

    public long GetCurrentUnitCount()
    {
        return this.currentTroops;
    }

    /// <summary>
    /// Uses the stored state: harvest and strategic map to their localized labels, and every other
    /// state, including available and empty, maps to the error label.
    /// </summary>
    public string GetOutpostType()
	{
        switch (this.outpostState)
        {
            case OutpostState.harvest:
                return LanguageContext.GetScriptLanguageEntry("harvest_outpost_text");
            case OutpostState.strategic:
                return LanguageContext.GetScriptLanguageEntry("strategic_outpost_text");
            default:
                return LanguageContext.GetScriptLanguageEntry("error_text");
        }
    }
}
