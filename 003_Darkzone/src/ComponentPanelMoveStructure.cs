/*
 * Shows one structure as a selectable row with its localized name and "slot subtype - position". A
 * click stores the structure in MoveStructurePanel.chosenStructure, passes it with the home city
 * to CityUtils.GoToStructure, and then raises StructureClicked.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using System;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

public class ComponentPanelMoveStructure: MonoBehaviour
{
    // ui components
    public Image allianceAssistImage;
    public Text structureName;
    public Text structurePosition;
    public Button selectButton;
    private Structure structure;
    //events
    public Structure Structure { get { return structure; } }
    public event Action StructureClicked;

    public void OnEnable()
    {
        selectButton.onClick.AddListener(OnStructureClicked);
    }

    public void OnDisable()
    {
        selectButton.onClick.RemoveListener(OnStructureClicked);
    }

    public void SetStructure(Structure structure)
    {
        this.structure = structure;
        structureName.text = LanguageContext.GetServerLanguageEntry(this.structure.Name);

        // For example, "<slot subtype> - <position>".
        structurePosition.text = this.structure.Slot.Subtype + " - " + this.structure.Position;

    }

    public void OnStructureClicked()
    {
        if (OnButtonClicked())
        {
            if (StructureClicked != null)
            {
                StructureClicked();
            }
        }
    }

    /// <summary>
    /// With no current player this returns false, so nothing is stored and StructureClicked is not
    /// raised. chosenStructure is set before GoToStructure runs.
    /// </summary>
    private bool OnButtonClicked()
    {
        var player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return false;
        }

        var city = player.GetHome();
        MoveStructurePanel.chosenStructure = structure;
        CityUtils.GoToStructure(city, structure);
        return true;
    }
}
