/*
 * Shows which resource a facility produces and flashes a storage-full alert. SetResourceIcon
 * derives the currency type and icon from a structure subtype, and it must run before
 * DoStorageFull. DoStorageFull uses that currency type to find the matching currency panel in the
 * main HUD. It gives both images a fresh material copy and tints it and the HUD currency icon red
 * over 0.3 s, then back to white starting at 1.0 s. It then plays the storage-full voice line and
 * an error sound.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FacilityResourceIndicator : MonoBehaviour
{

    public Image resourceIcon;
    public Image resourceBackground;

		private Structure thisStructure;
		private SlotInstance slot;

		private CurrencyType currencyType;

		public void SetResourceIcon(string subtype) 
		{
			// The subtype is first mapped to a structure type, and that type to the currency this
			// indicator alerts for.
			currencyType = EnumUtils.GetCurrencyTypeByStructureType(EnumUtils.GetStructureType(subtype));
			string spriteName = EnumUtils.GetCurrencySpriteNameFromResourceName(subtype);
			resourceIcon.sprite = ResourceManager.GetCurrencySpriteResource(spriteName);
		}

    public void SetStructure(Structure structure)
		{
			if (structure == null)
			{
				LogUtils.LogError("Structure should not be null.");
				return;
			}
			this.thisStructure = structure;

			SlotController slotController = SlotController.GetSlotController();
			this.slot = slotController.Get(structure);
			if (this.slot == null)
			{
				LogUtils.LogError("structure was not null, but structure slot was null.");
			}
		}
		public SlotInstance GetSlot()
		{
			return slot;
		}
		public Structure GetStructure()
		{
			return thisStructure;
		}

		public void DoStorageFull()
		{
			MainCurrencyHUDPanel mainCurrencyHUDPanel = UIController.GetUIController().mainHudPanel.GetCurrentHUD().mainCurrencyHUDPanel;
			CurrencyPanel currencyPanel = mainCurrencyHUDPanel.GetCurrencyPanelFromCurrencyType(currencyType);
                        
			Material mat = Instantiate(resourceIcon.material);
            resourceIcon.material = mat;
            resourceBackground.material = mat;

			Sequence scaleSequence = DOTween.Sequence();
			scaleSequence.Append(mat.DOColor(Color.red, .3f));
			scaleSequence.Join(currencyPanel.currencyIcon.material.DOColor(Color.red, .3f));

			// Insert at an absolute 1.0 s, so the red holds from 0.3 s to 1.0 s before the 0.3 s
			// return to white; the Join below runs the HUD icon's return at the same time.
			scaleSequence.Insert(1.0f, mat.DOColor(Color.white, .3f));
			scaleSequence.Join(currencyPanel.currencyIcon.material.DOColor(Color.white, .3f));

			scaleSequence.Play().OnComplete(() =>
			{
				// Setting the materials to null when the sequence completes returns both images to
				// the default UI material instead of the tinted copy.
				resourceIcon.material = null;
				resourceBackground.material = null;
			});

			Scripts.AudioUtils.ResourceSoundUtils.TryPlayStorageFullVoiceFX(currencyType, true);
			SoundManager.instance.PlayErrorSFX();
		}
}
