/*
 * Marker for an invader location whose health bar shows the monster's current health as a percent
 * of the mold's monster_health, with no background offset applied. Hide and Show also toggle the
 * animated model and its shadow when they are assigned.
 */
using BelsaNex.ClientUnity.Localization;
using LitJson;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using Location = MeltaTro.Data.Location;
using BelsaNex.ClientUnity.Data;

public class InvaderCanvas : LocationBaseCanvas
{
	public Text headerText;
	public Text levelText;
	public Slider healthBar;

	public SkinnedMeshRenderer modelMeshRenderer;
	public SpriteRenderer modelShadow;

	public override void SetLocation(Location location)
	{
		base.SetLocation(location);
		
		headerText.text = LanguageContext.GetScriptLanguageEntry("invader_text");
		levelText.text = location.Level.ToString();

		var health = GetHealthValueFromLocation(location);
		healthBar.value = health;
	}

	/// <summary>
	/// Returns a float percent, e.g. 250 of 1000 gives 25; only an exact 0 is raised to 1. A
	/// missing mold or a non-positive monster_health logs a warning and returns 0.
	/// </summary>
	public static float GetHealthValueFromLocation(Location location)
	{
		var healthValue = location.MonsterHealth;

		LocationMold invaderLocationMold = MoldManager.Get().GetMold<LocationMold>(location.Subtype);

		long totalHealthValue = 0;
		if (invaderLocationMold == null) 
		{
			LogUtils.LogWarning("Missing mold: " + location.Subtype);
		}
		else if (invaderLocationMold.monster_health <= 0) 
		{
			LogUtils.LogWarning("Invader doesn't have Monster Health: " + location.Subtype);
		}
		else
		{
			totalHealthValue = invaderLocationMold.monster_health;
		}

		if (totalHealthValue > 0)
		{
			float healthPercent = ((float)healthValue / totalHealthValue) * 100;
			if (healthPercent == 0) 
			{
				healthPercent = 1;
			}

			return healthPercent;
		}
		else
		{
			LogUtils.LogWarning("Invader can't calculate Health Percentage!");
			return 0;
		}
	}

	protected override void Hide()
	{
		base.Hide();

		if (modelMeshRenderer != null)
		{
			modelMeshRenderer.enabled = false;
		}

		if (modelShadow != null)
		{
			modelShadow.enabled = false;
		}
	}

	protected override void Show()
	{
		base.Show();

		if (modelMeshRenderer != null)
		{
			modelMeshRenderer.enabled = true;
		}

		if (modelShadow != null)
		{
			modelShadow.enabled = true;
		}
	}
}
