/*
 * A level row that adds one more GameObject reference, dynamicStatPanel, to the standard row
 * fields.
 */
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Localization;
using UnityEngine.UI;
using UnityEngine;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;

public class ScrollElementDynamic : ScrollElement
{
    public GameObject dynamicStatPanel;
}
