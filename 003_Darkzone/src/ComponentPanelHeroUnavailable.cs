/*
 * Holds the text reference for an unavailable-hero notice.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComponentPanelHeroUnavailable : MonoBehaviour {
    public Text informationText;
}
