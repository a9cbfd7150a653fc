/*
 * Holds the stat name and its before and after values for one row that the upgrade panel builds.
 */
using UnityEngine;
using UnityEngine.UI;

public class HangarDropshipStatPanel : MonoBehaviour
{
    public Text labelText;
    public Text labelValueBefore;
    public Text labelValueAfter;
}
