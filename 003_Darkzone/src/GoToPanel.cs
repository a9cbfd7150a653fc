/*
 * Lets the user type x and y map coordinates and jump the world map there. Start sets number-pad
 * keyboards, wires the button and sets its initial style. OnEnable makes every edit to either
 * field restyle the button, and routes end-of-edit submit in the y field to the same jump as the
 * button. OnDisable removes the value-change listeners. A jump parses both fields, zooms the
 * selected world map controller to that point and closes the activity.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;

public class GoToPanel : MonoBehaviour {

    public InputFieldCustomised xInputField;
    public InputFieldCustomised yInputField;

    public Button gotoButton;

	// Use this for initialization
	void Start ()
    {
        xInputField.keyboardType = TouchScreenKeyboardType.NumberPad;
        yInputField.keyboardType = TouchScreenKeyboardType.NumberPad;
        gotoButton.onClick.AddListener(OnGoToClick);

        UpdateGoToButtonState();
    }

    #region Event Handlers
    private void OnEnable()
    {
        // OnDisable removes these listeners, so adding them on each enable keeps one per field
        // instead of stacking them across enable cycles.
        xInputField.onValueChanged.AddListener(delegate(string args) { UpdateGoToButtonState(); });
        yInputField.onValueChanged.AddListener(delegate(string args) { UpdateGoToButtonState(); });
        
        yInputField.AddEndEditSubmit(OnGoToEnter);
    }

    #endregion

    #region Methods

    private void OnGoToEnter(string text)
    {
        OnGoToClick();
    }

    private void OnGoToClick()
    {
        int x;
        int y;

        // A field that does not parse as an int ends the jump silently, with no zoom and no close.
        if (!int.TryParse(xInputField.text, out x))
        {
            return;
        }

        if (!int.TryParse(yInputField.text, out y))
        {
            return;
        }

        
        WorldMapController mapController = WorldSelectionController.GetSelectionController().controller;
        mapController.ZoomToLocation(x, y);

        // Closing happens only after both fields have parsed and the zoom call has returned.
        ActivityManager.Close(true);
    }

    private void UpdateGoToButtonState()
    {
        // The button style follows each field's own Validate result, which is separate from the
        // int parsing done on click.
        bool xIsValid = xInputField.Validate();
        bool yIsValid = yInputField.Validate();

        if (xIsValid && yIsValid)
        {
            ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, gotoButton);
        }
        else
        {
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, gotoButton);
        }
    }

    private bool ValidateX(string value, out int parsedValue)
    {
        if (!ValidateValue(value, out parsedValue))
        {
            return false;
        }

        BelsaNex.ClientUnity.Data.WorldMap.WorldMap map = GameManager.Instance.InstanceManager.WorldMapCache.WorldMap;
        int maxX = map.width;

        if (parsedValue > maxX)
        {
            return false;
        }

        return true;
    }

    private bool ValidateY(string value, out int parsedValue)
    {
        if (!ValidateValue(value, out parsedValue))
        {
            return false;
        }

        BelsaNex.ClientUnity.Data.WorldMap.WorldMap map = GameManager.Instance.InstanceManager.WorldMapCache.WorldMap;
        int maxY = map.height;

        if (parsedValue > maxY)
        {
            return false;
        }

        return true;
    }

    private bool ValidateValue(string value, out int parsedValue)
    {
        if (!int.TryParse(value, out parsedValue))
        {
            return false;
        }

        if (parsedValue < 0)
        {
            return false;
        }

        return true;
    }

    #endregion

    #region Destruction Handling

    private void OnDisable()
    {
        xInputField.onValueChanged.RemoveAllListeners();
        yInputField.onValueChanged.RemoveAllListeners();
    }

    #endregion
}
