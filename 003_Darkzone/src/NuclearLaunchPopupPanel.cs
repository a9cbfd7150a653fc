/*
 * Popup announcing a missile launch. Init stores the source and target tiles and fills the message
 * with the alliance, the silo and both tiles written as [x,y]. The button plays the launch effect
 * and then closes the popup. When the HUD is not already in the world view, it first switches
 * there and waits for the state change.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.UI;
using MeltaTro.Utils;

public class NuclearLaunchPopupPanel : WindowPanel {

	public Text message;

	private int sourceX;
	private int sourceY;
	private int targetX;
	private int targetY;

	private void OnEnable() {
	}

	private void OnDisable() {
	}

	public void Init( string allianceName, string allianceTag, string siloName, int sourceX, int sourceY, int targetX, int targetY ) {

		this.sourceX = sourceX;
		this.sourceY = sourceY;
		this.targetX = targetX;
		this.targetY = targetY;

		string sourceTile = "[" + sourceX + "," + sourceY + "]";
		string targetTile = "[" + targetX + "," + targetY + "]";

		this.message.text = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry( "nuclear_missile_strike_toast_message" ), allianceName, allianceTag, siloName, sourceTile, targetTile);
	}

	public void OnButtonClick() {
		
		// First, make sure we look at the correct position
		HudStateManager hudStateManager = HudStateManager.Get();
		// Skip the world transition if we're already in the world
		if ( hudStateManager != null && hudStateManager.State != HudState.World ) {
			hudStateManager.ShowWorld( false );
			// The handler unsubscribes itself on the next state change, so the effect plays once,
			// after the world view has been requested.
			hudStateManager.OnStateChanged += LauchEffect;
		}
		// If we're already in the world, just do the stuff right away
		else {
			DoLaunch();
		}
	}

	private void LauchEffect( HudState state ) {

		HudStateManager hudStateManager = HudStateManager.Get();
		hudStateManager.OnStateChanged -= LauchEffect;

		DoLaunch();
	}
		
	private void DoLaunch() {

		// The effect starts at the stored source tile and aims at the world position that the
		// selection controller returns for the target tile.
		new SiloLaunchEffect(sourceX, sourceY, WorldSelectionController.GetSelectionController().controller.GetPosition(targetX,targetY,70f), true );

		// Close the popup
		ActivityManager.Close(true);
	}

	public void OnCloseClick() {
		ActivityManager.Close(true);
	}

	public override bool BlockInput() {
		return true;
	}
}
