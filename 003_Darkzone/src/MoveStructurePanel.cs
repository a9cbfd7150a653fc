/*
 * Window for choosing one of the player's home structures and a target position, then running a
 * move-structure task with a static item. Opening the window clears any previous rows and wires
 * the close and confirm buttons. It then lists the structures in two specific slot subtypes as
 * clickable rows. Clicks refresh the confirm button's look and the selected-structure label from
 * the static chosenStructure. Closing restores the main HUD, resets the selection and removes the
 * rows and listeners.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class MoveStructurePanel : WindowPanel {
    public Text structureToMove;

    public Button confirmButton;
    public Button closeButton;

    public GameObject moveableStructuresScrollview;
    public GameObject moveableStructurePrefab;

    public InputFieldCustomised inputField;

    /// <summary>
    /// Static, so the selection is shared across instances. OnDisable resets it to null, so each
    /// opening starts with nothing chosen.
    /// </summary>
    public static Structure chosenStructure;
    public static Item item;
    private MainHUDPanel mainHUDPanel;
    private List<GameObject> spawnedMoveableStructureObjects = new List<GameObject>();

    /// <summary>
    /// Besides returning true, this caches the main HUD and hides it. OnDisable relies on this
    /// cached reference to show the HUD again.
    /// </summary>
    public override bool DisableBlur() {
        mainHUDPanel = UIController.GetUIController().mainHudPanel;
        mainHUDPanel.gameObject.SetActive(false);

        return true;
    }

    /// <summary>
    /// Rows are cleared before repopulating, so reopening the window does not duplicate entries.
    /// </summary>
    public void OnEnable() {
        UnityUtils.ClearGameObjectList(spawnedMoveableStructureObjects);

        closeButton.onClick.AddListener(OnCloseButtonClick);
        confirmButton.onClick.AddListener(OnConfirmButtonClick);

        UpdateConfirmButton();
        PopulatePanel();
    }

    public void OnDisable() {
        mainHUDPanel.gameObject.SetActive(true);
        chosenStructure = null;
        UnityUtils.ClearGameObjectList(spawnedMoveableStructureObjects);

        closeButton.onClick.RemoveListener(OnCloseButtonClick);
        confirmButton.onClick.RemoveListener(OnConfirmButtonClick);

        structureToMove.text = "---";
    }

    public void PopulatePanel() {
        Player player = Player.GetCurrentPlayer();

        // Without a player or an alliance the list stays empty, and confirm stays gray because
        // nothing can be chosen.
        if (player == null || !player.HasAlliance()) {
            return;
        }

        City home = player.GetHome();

        for (int i = 0; i < home.GetStructureList().Count; i++) {
            Structure structure = home.GetStructureList()[i];

            if (structure.Slot.Subtype == "slot8" || structure.Slot.Subtype == "slot7") {
                AddStructure(structure);
            }
        }
    }

    private void AddStructure(Structure structure) {
        GameObject structureObject = UnityUtils.Instantiate(moveableStructurePrefab, moveableStructuresScrollview);
        spawnedMoveableStructureObjects.Add(structureObject);
        ComponentPanelMoveStructure moveStructure = structureObject.GetComponent<ComponentPanelMoveStructure>();
        moveStructure.SetStructure(structure);
        
        // Multicast handlers run in subscription order, so the button state updates before the
        // label. SetSelectedStructure reads chosenStructure without a null check, so the click
        // must set it first.
        moveStructure.StructureClicked += UpdateConfirmButton;
        moveStructure.StructureClicked += SetSelectedStructure;
    }

    public void SetSelectedStructure() {
        structureToMove.text = LanguageContext.GetServerLanguageEntry(chosenStructure.Name) + ", " + chosenStructure.Slot.Subtype + " - " + chosenStructure.Position;
    }

    private void UpdateConfirmButton() {
        bool validStructure = chosenStructure != null;

        ButtonUtils.ChangeButtonType(validStructure ? ButtonType.GoldGloss : ButtonType.GrayGloss, confirmButton);
    }

    private void OnConfirmButtonClick() {
        bool validStructure = chosenStructure != null;
        if (!validStructure) return;
        
        // The position is parsed from the input field's displayed text; Convert.ToInt32 throws
        // FormatException for non-numeric text.
        MoveStructureTask(chosenStructure, Convert.ToInt32(inputField.textComponent.text));
    }
    
    /// <summary>
    /// Builds the task from the static item and executes it. It returns the task on success, or
    /// logs a warning and returns null when Execute reports failure.
    /// </summary>
    private static BaseTask MoveStructureTask(Structure structure, int position) {
        BaseTask task = new MoveStructureItemTask(item, structure, position);

        if (task.Execute()) {
            return task;
        }

		LogUtils.LogWarning("Failed to move");
		
        return null;
    }

    public override bool BlockInput() {
        return true;
    }

    private void OnCloseButtonClick() {
        ActivityManager.Close(true);
    }
}
