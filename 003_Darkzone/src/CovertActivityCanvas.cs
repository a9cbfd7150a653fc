/*
 * Marker for a human-activity location. SetLocation sets the localized header and the level, and
 * feeds the health bar from the location's surviving units compared with the full unit list in its
 * location mold. Hide and Show extend the base toggles to the model renderer and the fog sprite,
 * skipping either one when it is not assigned.
 */
using System;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using LitJson;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using Location = MeltaTro.Data.Location;

public class CovertActivityCanvas : LocationBaseCanvas
{
	public Text headerText;
	public Text levelText;
	public Slider healthBar;

	public MeshRenderer covertActivityMeshRenderer;
	public SpriteRenderer blackFogSpriteRenderer;

	public override void SetLocation(Location location)
	{
		base.SetLocation(location);
		
		headerText.text = LanguageContext.GetScriptLanguageEntry("human_activity_text");
		levelText.text = location.Level.ToString();

		var health = ConvertHealth(GetHealthValueFromLocation(location));
		healthBar.value = health;
	}

	protected override void Hide()
	{
		base.Hide();

		if (covertActivityMeshRenderer != null)
		{
			covertActivityMeshRenderer.enabled = false;
		}

		if (blackFogSpriteRenderer != null)
		{
			blackFogSpriteRenderer.enabled = false;
		}
	}

	protected override void Show()
	{
		base.Show();

		if (covertActivityMeshRenderer != null)
		{
			covertActivityMeshRenderer.enabled = true;
		}

		if (blackFogSpriteRenderer != null)
		{
			blackFogSpriteRenderer.enabled = true;
		}
	}
	
	/// <summary>
	/// Maps a 0–100 percent onto 12–100 and rounds the scaled part: 0 gives 12, 50 gives 56 and 100
	/// gives 100.
	/// </summary>
	public static long ConvertHealth(long value)
	{
		long healthBg = 12;
		value = (long)Math.Round((value * .88f));
		healthBg += value;
		return healthBg;
	}

	/// <summary>
	/// Sums surviving unit health and the mold's full unit health, then returns the integer
	/// percent, truncated. A truncated 0 is raised to 1, so with a valid mold the result is never
	/// 0; 1 of 1000 health truncates to 0 and is returned as 1. A missing mold or unit list logs a
	/// warning and returns 0.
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
			LogUtils.LogWarning("Black Ops sector missing units: " + location.Subtype);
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
			LogUtils.LogWarning("Black Ops Sector can't calculate Health Percentage!");
			return 0;
		}
	}
}
