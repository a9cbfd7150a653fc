/*
 * Holds the button that a spawned free-finish row exposes to its owning panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeCompleteItemComponent : MonoBehaviour
{
    public Button freeButton;
}
