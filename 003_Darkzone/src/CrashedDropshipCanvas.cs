/*
 * Marker for a downed dropship location. SetLocation first picks one of the crash models by level,
 * then sets the header, the level and a health bar computed from surviving unit health against the
 * mold's unit health. The chosen model replaces the inherited meshRenderer, so the base Hide and
 * Show toggle only that model. Hide here also stops the particle systems under every crash model.
 */
using System;
using BelsaNex.ClientUnity.Localization;
using LitJson;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data;
using Location = MeltaTro.Data.Location;

public class CrashedDropshipCanvas : LocationBaseCanvas
{
	public Text headerText;
	public Text levelText;
	public Slider healthBar;
	public MeshRenderer[] dropshipCrashObjects;

	public override void Activate()
	{
		base.Activate();
	}

	public override void SetLocation(Location location)
	{
		base.SetLocation(location);
		ShowCrashFromLevel(location.Level);
		headerText.text = LanguageContext.GetScriptLanguageEntry("downed_dropship_text");
		levelText.text = location.Level.ToString();
		
		var health = ConvertHealth(GetHealthValueFromLocation(location));
		healthBar.value = health;
	}

	protected override void Hide()
	{
		base.Hide();

		foreach (MeshRenderer rend in dropshipCrashObjects)
		{
			var particleSystems = rend.gameObject.GetComponentsInChildren<ParticleSystem>();

			foreach (ParticleSystem particleSystem in particleSystems)
			{
				particleSystem.Stop();
			}	
		}
	}

	protected override void Show()
	{
		base.Show();
		// Starts particles only under the currently chosen model.
		var particleSystems = meshRenderer.gameObject.GetComponentsInChildren<ParticleSystem> ();

		foreach (ParticleSystem particleSystem in particleSystems) {
			particleSystem.Play();
		}
	}
	
	/// <summary>
	/// Maps a 0–100 percent onto 12–100: 0 gives 12 and 100 gives 100.
	/// </summary>
	public static long ConvertHealth(long value)
	{
		long healthBg = 12;
		value = (long)Math.Round((value * .88f));
		healthBg += value;
		return healthBg;
	}

	/// <summary>
	/// Returns the truncated percent of surviving health over mold unit health, raised to 1 when it
	/// truncates to 0, or 0 with a warning when the mold total is not positive.
	/// </summary>
	public static long GetHealthValueFromLocation(Location location)
	{
		long healthValue = 0;
		for (int i = 0; i < location.units.Count; i++) 
		{
			healthValue += location.units[i].GetTotalHealthByQuantity();
		}

		LocationMold CofertLocationMold = MoldManager.Get().GetMold<LocationMold>(location.Subtype);

		long totalHealthValue = 0;
		if (CofertLocationMold == null) 
		{
			LogUtils.LogWarning("Missing mold: " + location.Subtype);
		}
		else if (CofertLocationMold.units == null) 
		{
			LogUtils.LogWarning("Downed Dropship sector missing units: " + location.Subtype);
		}
		else
		{
			for (int i = 0; i < CofertLocationMold.units.Length; i++) 
			{
				totalHealthValue += CofertLocationMold.units[i].GetTotalHealthByQuantity();
			}
		}

		if (totalHealthValue > 0)
		{
			long healthPercent = (long)(((float)healthValue / totalHealthValue) * 100);
			if (healthPercent == 0) 
			{
				healthPercent = 1;
			}

			return healthPercent;
		}
		else
		{
			LogUtils.LogWarning("Downed Dropship Sector can't calculate Health Percentage!");
			return 0;
		}
	}

	// Get crash
	public void ShowCrashFromLevel(int locationLevel)
	{
		// Keeps the visibility of the current model, so switching models while hidden does not
		// show the new one; meshRenderer must be assigned before the first call.
		var meshRenderEnabled = meshRenderer.enabled;

		foreach (MeshRenderer rend in dropshipCrashObjects) 
		{
			rend.enabled = false;
		}

		// Levels below 5 use the first model, 5 to 8 the second and 9 and above the third; the
		// array needs at least three entries.
		if (locationLevel < 5)
		{
			meshRenderer = dropshipCrashObjects[0];
		}
		else if (locationLevel < 9)
		{ 
			meshRenderer = dropshipCrashObjects[1];
		}
		else
		{
			meshRenderer = dropshipCrashObjects[2];
		}

		if (meshRenderEnabled) 
		{
			meshRenderer.enabled = true;
		}
	}
}
