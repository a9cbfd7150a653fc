/*
 * A level row that adds two Image slots, which the resources panel fills with the same resource
 * icon.
 */
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Localization;
using UnityEngine.UI;
using UnityEngine;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;

public class ScrollElementResource : ScrollElement
{
    public Image resourceImage1;
    public Image resourceImage2;
}
