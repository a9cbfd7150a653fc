/*
 * Drives a pooled world-map marker for a player city. SetCity binds a City and its owner, then
 * refreshes the alliance tag, alignment colours, name, health bar, level, demolish status and
 * damage effects in that order. The bound city is subscribed to the shared player city events, so
 * Healed and Damaged events for the same unique ID refresh the health bar and damage effects while
 * the marker is visible. An alliance tag that is not cached yet is filled in later through a
 * one-shot listener on an AllianceContainer. Activate and Deactivate toggle the renderers and drop
 * the bound city and alliance, while subclasses supply the level, alignment and extra Show/Hide
 * work.
 */
using System;
using BelsaNex.ClientUnity.Data;
using LibJsonSchema;
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;
using Location = MeltaTro.Data.Location;

public abstract class CityBaseCanvas : MonoBehaviour, IWorldMapPoolable
{
	public Text ownerText;
	public Text allianceText;
	public Text levelText;

	public Slider healthBar;
	public Image healthBarBG;
	public Image healthBarFill;

	public Image ownerIcon;

	public Canvas canvas;
	public MeshRenderer levelBracketRenderer;
	public MeshRenderer cityRenderer;
	public MeshRenderer borderRenderer;
	public MeshRenderer circleRenderer;
	public MeshRenderer outlineRenderer;
	public AudioSource audioSource;

	/// <summary>
	/// Map tile coordinates reported through the pool interface; SetCity copies them from the city.
	/// </summary>
	protected int x;
	protected int y;

	/// <summary>
	/// Bound city, null while pooled; SetCity sets it first because every later update step reads
	/// it.
	/// </summary>
	protected City city = null;
	protected Alliance alliance = null;

	/// <summary>
	/// Container whose AllianceRetrieved event is currently subscribed; SetListener keeps at most
	/// one.
	/// </summary>
	private AllianceContainer container;

	public GameObject worldStructureSmoke;
	public GameObject worldStructureEmbers;
	public Material worldStructure;
	public Material worldStructureDamaged;
	public MeshRenderer worldStructureRenderer;

	/// <summary>
	/// Compares by reference, so a new City object for the same map city returns false.
	/// </summary>
	public bool IsCity(City city)
	{
		return ReferenceEquals(this.city, city);
	}

	#region IWorldMapPoolable

	public GameObject GetGameObject()
	{
		return gameObject;
	}

	public int GetX()
	{
		return x;
	}

	public int GetY()
	{
		return y;
	}

	public void SetPosition(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	#endregion

	/// <summary>
	/// SetCityListener must run first, because UpdateHealthBar, UpdateLevel and UpdateDamageState
	/// dereference the city field.
	/// </summary>
	public virtual void SetCity(Player player, City city)
	{
		SetCityListener(city);

		SetPosition(city.X, city.Y);

		UpdateAlliance(player);
		UpdateVisualAlignment(Player.GetCurrentPlayer().GetAlignmentWith(player));

		UpdateName(player);

		UpdateHealthBar();

		UpdateLevel();

		UpdateDemolishStatus();

		UpdateDamageState();
	}

	protected virtual void UpdateDemolishStatus()
	{
	}

	protected abstract void UpdateLevel();

	protected virtual void UpdateName(Player player)
	{
		string name = player.GetDisplayName();
		ownerText.text = name;
	}

	/// <summary>
	/// Clears any pending container subscription first, so a lookup started for a previous owner
	/// cannot later write its tag onto this marker.
	/// </summary>
	private void UpdateAlliance(Player player)
	{
		SetListener(null);
		alliance = null;

		if (player.HasAlliance())
		{
			LookupAlliance(player);
		}

		if (alliance == null)
		{
			allianceText.enabled = false;
		}

		// Update icon position
		OffsetOwnerIcon();
	}

	/// <summary>
	/// Sums each glyph's advance at the label's font size and moves the icon left by 5% of that
	/// plus 7 units; a tag 100 units wide gives x = -12. Only x changes and y is kept.
	/// </summary>
	private void OffsetOwnerIcon()
	{
		// Calculate string width
		var stringWidth = 0F;
		var tagText = allianceText.text;
		foreach (var c in tagText)
		{
			allianceText.font.GetCharacterInfo(c, out var ci, allianceText.fontSize);
			stringWidth += ci.advance;
		}

		// Offset icon position
		var xPos = -(stringWidth * .05f) - 7f;
		ownerIcon.rectTransform.anchoredPosition
			= new Vector2(xPos, ownerIcon.rectTransform.anchoredPosition.y);
	}

	protected abstract void UpdateVisualAlignment(PlayerAlignmentType alignmentType);

	protected virtual void UpdateHealthBar()
	{
		if (healthBar != null)
		{
			// True when the city has no shield, so the bar is shown only for unshielded cities;
			// SetActive is called only when the state changes.
			var hasShield = !city.HasShield();
			if (healthBar.gameObject.activeSelf != hasShield)
			{
				healthBar.gameObject.SetActive(hasShield);
			}

			// Full health pins the bar to maxValue and a MaxHealth of 0 empties it; otherwise the
			// display-health fraction goes through ConvertHealth.
			if (city.MaxHealth == city.Health)
			{
				healthBar.value = healthBar.maxValue;
			}
			else if (city.MaxHealth == 0)
			{
				healthBar.value = 0;
			}
			else
			{
				int health = city.GetDisplayHealth();
				float percent = city.MaxHealth != 0 ? (float)health / city.MaxHealth : 0;
				var value = ConvertHealth(percent);
				healthBar.value = value;
			}
		}
	}

	/// <summary>
	/// Maps a 0–1 fraction onto 0.125–1 so some fill remains at zero health: 0 gives 0.125, 0.5
	/// gives 0.5625 and 1 gives 1.
	/// </summary>
	public static float ConvertHealth(float value)
	{
		var healthBG = 0.125f;
		value *= .875f;
		healthBG += value;
		return healthBG;
	}

	private void LookupAlliance(Player player)
	{
		if (player.NetworkAlliance != null)
		{
			SetAlliance(player.NetworkAlliance);
		}
		else
		{
			AllianceContainer container = AllianceUtils.GetAllianceContainer(player.allianceUID.GetUniqueId());
			Alliance alliance = container.LookupAlliance();
			if (alliance == null)
			{
				// Wait for name retrieval
				SetListener(container);
			}
			else
			{
				SetAlliance(alliance);
			}
		}
	}

	/// <summary>
	/// Unsubscribes the old container before storing the new one, so a pooled marker never holds
	/// two AllianceRetrieved handlers; passing null only clears it.
	/// </summary>
	private void SetListener(AllianceContainer container)
	{
		if (this.container != null)
		{
			this.container.AllianceRetrieved -= OnAllianceCacheUpdated;
		}

		this.container = container;

		if (this.container != null)
		{
			this.container.AllianceRetrieved += OnAllianceCacheUpdated;
		}
	}

	/// <summary>
	/// Unsubscribes only if a city was bound, so rebinding a pooled marker keeps exactly one
	/// CityEvent handler.
	/// </summary>
	private void SetCityListener(City city)
	{
		if (this.city != null)
		{
			PlayerEvents.HandlePlayerEvents(events => events.CityEvent -= OnCityEvent);
		}

		this.city = city;

		if (this.city != null)
		{
			PlayerEvents.HandlePlayerEvents(events => events.CityEvent += OnCityEvent);
		}
	}

	/// <summary>
	/// One-shot handler: it applies the alliance carried as the event sender and then drops the
	/// subscription.
	/// </summary>
	private void OnAllianceCacheUpdated(object sender, EventArgs e)
	{
		var alliance = sender as Alliance;

		SetAlliance(alliance);
		SetListener(null);
	}

	/// <summary>
	/// A null alliance is stored but leaves the label text and its visibility unchanged.
	/// </summary>
	private void SetAlliance(Alliance alliance)
	{
		this.alliance = alliance;

		if (alliance == null)
		{
			return;
		}

		allianceText.enabled = true;

		allianceText.text = "[" + alliance.Tag + "]";
	}

	#region Activate/Deactivate

	public void Activate()
	{
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}

		Show();
	}

	public void Deactivate()
	{
		Hide();

		// Drops the city event subscription so a hidden pooled marker stops reacting to city
		// events.
		SetCityListener(null);
		alliance = null;
		city = null;
	}

	#endregion

	private void OnCityEvent(object sender, EventArgs e)
	{
		var args = (CityEventArgs)e;
		City eventCity = args.City;

		// Run a few checks
		if (city != null &&
		    eventCity.UniqueIdObject.HasUniqueId() && eventCity.UniqueIdObject.GetUniqueId() == city.UniqueIdObject.GetUniqueId() &&
		    cityRenderer != null && cityRenderer.enabled)
		{
			// Reached only for the bound city, matched by unique ID, and only while cityRenderer
			// is enabled (the marker is shown); other event types are ignored.
			switch (args.EventType)
			{
				case CityEventType.Healed:
				case CityEventType.Damaged:
					UpdateHealthBar();
					UpdateDamageState();
					break;
			}
		}
	}

	public void UpdateDamageState()
	{
		// CityCriticalHealthPercent is a percentage, so it is scaled by 0.01 to compare with the
		// 0–1 display-health fraction; a MaxHealth of 0 gives a fraction of 0.
		float healthPercent = city.MaxHealth != 0 ? (float)city.GetDisplayHealth() / city.MaxHealth : 0f;

		if (healthPercent < (City.CityCriticalHealthPercent * 0.01f))
		{
			SetDamaged(true);
		}
		else
		{
			SetDamaged(false);
		}
	}

	/// <summary>
	/// Acts only when the state changes, tracked by whether the smoke object is active, so the fire
	/// clip is not restarted on every health event.
	/// </summary>
	private void SetDamaged(bool damaged)
	{
		if (damaged)
		{
			if (!worldStructureSmoke.activeSelf)
			{
				worldStructureSmoke.SetActive(true);
				worldStructureEmbers.SetActive(true);
				worldStructureRenderer.material = worldStructureDamaged;
				audioSource.clip = ResourceManager.GetSoundFXResource("fire_large_1");
				audioSource.Play();
			}
		}
		else
		{
			if (worldStructureSmoke.activeSelf)
			{
				worldStructureSmoke.SetActive(false);
				worldStructureEmbers.SetActive(false);
				worldStructureRenderer.material = worldStructure;
				audioSource.clip = null;
				audioSource.Stop();
			}
		}
	}

	protected virtual void Hide()
	{
		canvas.enabled = false;
		cityRenderer.enabled = false;
		levelBracketRenderer.enabled = false;
		if (borderRenderer != null)
		{
			borderRenderer.enabled = false;
		}

		if (worldStructureRenderer != null)
		{
			worldStructureRenderer.enabled = false;
		}

		circleRenderer.enabled = false;
		if (outlineRenderer != null)
		{
			outlineRenderer.enabled = false;
		}

		// Stops smoke, embers and fire audio so a hidden pooled marker stays silent.
		SetDamaged(false);
	}

	protected virtual void Show()
	{
		canvas.enabled = true;
		cityRenderer.enabled = true;
		levelBracketRenderer.enabled = true;
		if (borderRenderer != null)
		{
			borderRenderer.enabled = true;
		}

		if (worldStructureRenderer != null)
		{
			worldStructureRenderer.enabled = true;
		}

		circleRenderer.enabled = true;
		if (outlineRenderer != null)
		{
			outlineRenderer.enabled = true;
		}
	}
}
