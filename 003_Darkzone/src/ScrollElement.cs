/*
 * Holds the UI references for one level row: a level label, its data text fields and the
 * current-level marker image.
 */
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Localization;
using UnityEngine.UI;
using UnityEngine;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;

public class ScrollElement : MonoBehaviour
{
    public Text levelField;
    public Text[] dataFields;
    public Image atLevelImage;
}
