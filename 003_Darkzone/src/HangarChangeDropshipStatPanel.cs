/*
 * Holds the label and value text fields for one dropship stat row.
 */
using UnityEngine;
using UnityEngine.UI;

public class HangarChangeDropshipStatPanel : MonoBehaviour {

    public Text statLabelText;
    public Text statValueText;

}
