using UnityEngine.UI;

/// <summary>
/// The game's dropdown; the code uses it as the UI Dropdown.
/// </summary>
public class DropdownCustomisation : Dropdown
{
}
