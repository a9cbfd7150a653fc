/*
 * Extends the march notification panel with texts for chain, remaining health, damage and
 * experience.
 */
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Utils;
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data.Prerequisite;

public class ComponentPanelHuntMarchNotification : ComponentPanelMarchNotification
{
    public Text chainValue;
    public Text healthRemainingText;
    public Text damageText;
    public Text experienceGained;

    /// <summary>
    /// Overrides the base method with an empty body, so text passed in here is not shown by this
    /// panel.
    /// </summary>
    public override void SetAdditionalInfo(string text)
    {
    }
}
