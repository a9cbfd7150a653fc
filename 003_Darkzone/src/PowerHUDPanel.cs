using UnityEngine;

/// <summary>
/// The HUD's power button; the rankings open from it (its ButtonManager shows the window state).
/// </summary>
public class PowerHUDPanel : MonoBehaviour
{
}
