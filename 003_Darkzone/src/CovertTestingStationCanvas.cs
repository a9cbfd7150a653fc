/*
 * Marker for a covert testing station. SetLocation sets the localized header and the level, and
 * fills the health bar from surviving unit health measured against the full unit health in the
 * location's mold. Hide and Show also toggle the station model and the fog sprite whenever either
 * is assigned.
 */
using System;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using LitJson;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using Location = MeltaTro.Data.Location;

public class CovertTestingStationCanvas : LocationBaseCanvas
{
	public Text headerText;
	public Text levelText;
	public Slider healthBar;

	public MeshRenderer covertActivityMeshRenderer;
	public SpriteRenderer blackFogSpriteRenderer;

	public override void SetLocation(Location location)
	{
		base.SetLocation(location);
		
		headerText.text = LanguageContext.GetScriptLanguageEntry("covert_testing_station_text");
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
	/// Rescales a 0–100 percent to 12–100 with the scaled part rounded; for example 25 becomes 22 +
	/// 12 = 34.
	/// </summary>
	public static long ConvertHealth(long value)
	{
		long healthBg = 12;
		value = (long)Math.Round((value * .88f));
		healthBg += value;
		return healthBg;
	}

	/// <summary>
	/// Totals current unit health over the mold's unit health and truncates the ratio to a whole
	/// percent, e.g. 150 of 600 gives 25. A result that truncates to 0 is returned as 1. When the
	/// mold or its units are missing, or the total is not positive, it logs a warning and returns
	/// 0.
	/// </summary>
	public static long GetHealthValueFromLocation(Location location)
	{
		long healthValue = 0;
		for (int i = 0; i < location.units.Count; i++) 
		{
			healthValue += location.units[i].GetTotalHealthByQuantity();
		}

		LocationMold CTSLocationMold = MoldManager.Get().GetMold<LocationMold>(location.Subtype);

		long totalHealthValue = 0;
		if (CTSLocationMold == null) 
		{
			LogUtils.LogWarning("Missing mold: " + location.Subtype);
		}
		else if (CTSLocationMold.units == null) 
		{
			LogUtils.LogWarning("Covert Testing Station sector missing units: " + location.Subtype);
		}
		else
		{
			for (int i = 0; i < CTSLocationMold.units.Length; i++) 
			{
				totalHealthValue += CTSLocationMold.units[i].GetTotalHealthByQuantity();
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
			LogUtils.LogWarning("Covert Testing Station can't calculate Health Percentage!");
			return 0;
		}
	}
}
