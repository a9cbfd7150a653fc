/*
 * Sets the text of a stat section header.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComponentPanelHeroStatHeader : MonoBehaviour {
    public Text headerName;

    public void Init(string name)
    {
        headerName.text = name;
    }
}
