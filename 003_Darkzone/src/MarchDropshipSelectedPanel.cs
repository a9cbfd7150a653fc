/*
 * Shows the carrier picked for a march and keeps it with its index; each new pick overwrites the
 * last.
 */
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dropship chosen for a march on the dropship panel: its picture, name and level.
/// </summary>
public class MarchDropshipSelectedPanel : MonoBehaviour
{
    public Image dropshipImage;
    public Text dropshipName;
    public Text dropshipLevel;

    private Carrier carrier;
    private int carrierIndex;

    public void SetSelectedCarrier(Carrier carrier, int carrierIndex)
    {
        this.carrier = carrier;
        this.carrierIndex = carrierIndex;

        Sprite sprite = ResourceManager.GetDropshipSpriteResource(EnumUtils.GetCarrierSpriteName(carrier));
        // When no sprite is found, the previous picture stays.
        if (sprite != null)
        {
            dropshipImage.sprite = sprite;
        }
        dropshipName.text = LanguageContext.GetServerLanguageEntry(carrier.GetName());
        // The level shown is GetLevel plus one: a carrier whose GetLevel is 2 shows the level
        // label followed by 3.
        dropshipLevel.text = LanguageContext.GetScriptLanguageEntry("level_generic_text") + " " + (carrier.GetLevel() + 1);
    }
}
