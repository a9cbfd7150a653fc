/*
 * Header row for a mission section that shows the given category name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComponentMissionSectionHeader : MonoBehaviour {

    public Text sectionHeaderText;

	public void createMissionSectionHeader(string categoryName) {
        sectionHeaderText.text = categoryName;
    }
}
