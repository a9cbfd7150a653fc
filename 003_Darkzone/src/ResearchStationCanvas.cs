/*
 * Canvas for a research station location that shows a localized header, the location level and a
 * health bar. SetLocation computes health as a percentage of the location's remaining unit health
 * against the total unit health listed in its LocationMold. It then remaps that percentage through
 * ConvertHealth before assigning it to the slider.
 */
using MeltaTro.Data;
using Darkzone.UI;
using DG.Tweening;
using BelsaNex;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ResearchStationCanvas : LocationBaseCanvas
{
    public Text headerText;
    public Text levelText;
    public Slider healthBar;
    public override void Activate()
    {
        base.Activate();
    }
    public override void SetLocation(Location location)
    {
        base.SetLocation(location);

        headerText.text = LanguageContext.GetScriptLanguageEntry("research_station_text", null);
        levelText.text = location.Level.ToString();
        long value = ConvertHealth(GetHealthValueFromLocation(location));

        healthBar.value = value;
    }
    protected override void Hide()
    {
        base.Hide();
    }
    protected override void Show()
    {
        base.Show();

        //HACK to get the fx on another sector to play/not turn off
        ParticleSystem[] renderers = meshRenderer.gameObject.GetComponentsInChildren<ParticleSystem>();
        // Restarts every particle system under the mesh renderer's object each time the canvas is
        // shown.
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].Play();
        }
    }
    /// <summary>
    /// Maps a 0–100 percentage onto 12–100: 0 gives 12, 50 gives round(44)+12 = 56, and 100 gives
    /// 88+12 = 100.
    /// </summary>
    public static long ConvertHealth(long value)
    {
        long minimumFloor = 12;
        value = (long)Math.Round(value * .88f);
        minimumFloor += value;
        return minimumFloor;
    }
    public static long GetHealthValueFromLocation(Location location)
    {
        long healthAliveValue = 0;

        for (int i = 0; i < location.units.Count; i++)
        {
            healthAliveValue += location.units[i].GetTotalHealthByQuantity();
        }

        LocationMold locationMoldHealthPointTotal = MoldManager.Get().GetMold<LocationMold>(location.Subtype);

        long maxHealth = 0;
        if (locationMoldHealthPointTotal == null)
        {
            LogUtils.LogWarning("Missing mold: " + location.Subtype);
        }
        else
        if (locationMoldHealthPointTotal.units == null)
        {
            LogUtils.LogWarning("Downed Dropship sector missing units: " + location.Subtype);
        }
        else
        {
            for (int i = 0; i < locationMoldHealthPointTotal.units.Length; i++)
            {
                maxHealth += locationMoldHealthPointTotal.units[i].GetTotalHealthByQuantity();
            }
        }

        // The percentage is truncated, then raised to at least 1 whenever a max exists, even with
        // no health left: alive 30 of max 200 gives 15, and alive 1 of 1000 gives 0 and then 1. A
        // missing mold or missing mold units leave max at 0, and the method returns 0.
        if (maxHealth > 0)
        {
            long currentHealth = (long)(((float)healthAliveValue / maxHealth) * 100);
            if (currentHealth == 0)
            {
                currentHealth = 1;
            }
            return currentHealth;
        }
        LogUtils.LogWarning("Downed Dropship Sector can't calculate Health Percentage!");
        return 0;
    }
}
