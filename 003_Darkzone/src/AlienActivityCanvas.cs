using UnityEngine;
using System;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity;

public class AlienActivityCanvas : LocationBaseCanvas {
	public Text invasionText;
	public Text levelText;
	public Slider healthBar;
	public MeshRenderer alienActivityMeshRenderer;
	//Location level, invaded and health
	public override void SetLocation(Location location)
	{
		base.SetLocation(location);
		invasionText.text = LanguageContext.GetScriptLanguageEntry("alien_activity_text");
		levelText.text = location.Level.ToString();

		long temp = GetHealthValueFromLocation(location);
		temp = ConvertHealth(temp);
		healthBar.value = temp;
	}

	protected override void Hide()
	{
		base.Hide();
		// Make sure we hide this one too because it is a mesh.
		if(alienActivityMeshRenderer != null)
		{
			alienActivityMeshRenderer.enabled = false;
		}
	}

	protected override void Show()
	{
		base.Show();
		// Make sure we show this one too because it is a mesh.
		if(alienActivityMeshRenderer != null)
		{
			alienActivityMeshRenderer.enabled = true;
		}
	}

	// NOTE PEMDAS!
	public static long ConvertHealth(long value){
		long base_value;
		base_value = 12;
		// Maps a 0–100 percentage onto 12–100, so a low value still shows a visible bar: 50 gives
		// round(44.0) + 12 = 56, 100 gives 88 + 12 = 100, and 0 gives 12.
		value = (long)(System.Math.Round((double)(value*.88f)));
		base_value = base_value + value;


		return base_value;
	}
	
	
	// This method gets used by the UndysGrowth (which all draws the invaded bar) and this Canvas which draws the health bar
	public static long GetHealthValueFromLocation(Location location)
	{
		long total = 0;
		// Read current health
		for (int i = 0; i < location.units.Count; i++) {
			total += location.units [i].GetTotalHealthByQuantity();
		}

		// read max health
		LocationMold mold = MoldManager.Get().GetMold<LocationMold>(location.Subtype);

		long moldTotal = 0;
		if(mold == null){
			LogUtils.LogWarning("Missing mold: " + location.Subtype);
		} else if (mold.units == null) {
			LogUtils.LogWarning("Alien tile missing units: " + location.Subtype);
		} else {
			for (int i = 0; i < mold.units.Length; i++) {
				moldTotal += mold.units[i].GetTotalHealthByQuantity();
			}
		}

		if(moldTotal > 0) {
			// Current unit health as a truncated percentage of the mold's full health: 300 of 400
			// gives 75, while 3 of 400 gives 0 and is raised to 1. A return of 0 therefore only
			// means the mold total is missing or zero.
			long temp = (long)((float)total / moldTotal * 100);
			//Never send null
			if(temp == 0)
			{
				temp = 1;
			}
			return temp;
		} else {
			LogUtils.LogWarning("Alien Tile can't calculate Health Percentage!");
			return 0;
		}
	}
}
