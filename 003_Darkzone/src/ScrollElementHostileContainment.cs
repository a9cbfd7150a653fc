/*
 * A standalone row component, not a ScrollElement subclass, whose data slots are GameObjects
 * rather than Text fields.
 */
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Localization;
using UnityEngine.UI;
using UnityEngine;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;

public class ScrollElementHostileContainment : MonoBehaviour
{
    public Text levelField;
    public GameObject[] dataFields;
    public Image atLevelImage;
}
