/*
 * Concrete city marker that adds a shield, an anti-scout marker, a rally spinner and a title medal
 * on top of the base refresh, and fills in the level and alignment hooks. SetCity runs the base
 * sequence first, so the city field is bound before the extra steps read it. The shield and rally
 * spinner are created lazily as children and destroyed in Hide. Unity's null comparison treats
 * destroyed objects as null, so the next SetCity recreates them when they are needed.
 */
using BelsaNex.ClientUnity.Data;
using LibJsonSchema;
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;
using Location = MeltaTro.Data.Location;

public class CityCanvas : CityBaseCanvas
{
	public GameObject antiScout;
	public GameObject rallySpinnerPrefab;
	public Image titleMedalIcon;

	/// <summary>
	/// Instantiated shield child; it exists only while the bound city has a shield.
	/// </summary>
	private GameObject shield;

	private GameObject rallySpinner = null;

	public override void SetCity(Player player, City city)
	{
		base.SetCity(player, city);

		UpdateShield(city);

		UpdateAntiScout(city);

		UpdateRallySpinner(player, city);

		UpdateTitleMedal(player);
	}

	/// <summary>
	/// Each case sets the label, health bar and material colours for one alignment; any other
	/// alignment value leaves the previous colours. Renderer.materials returns per-renderer
	/// material instances, so the colour change touches only this marker.
	/// </summary>
	protected override void UpdateVisualAlignment(PlayerAlignmentType alignmentType)
	{
		switch (alignmentType)
		{
			case PlayerAlignmentType.Enemy:
				ownerIcon.enabled = false;
				ownerText.color = Color.white;
				allianceText.color = ColorUtils.allianceTextEnemyColor;
				healthBarBG.color = ColorUtils.healthBGEnemyColor;
				healthBarFill.color = ColorUtils.healthBarEnemyColor;
				cityRenderer.materials[0].SetColor(ColorUtils.GetShaderColorId(), ColorUtils.cityCenterEnemyColor);
				outlineRenderer.materials[0].SetColor(ColorUtils.GetShaderColorId(), ColorUtils.cityOutlineEnemyColor);
				borderRenderer.materials[0].SetColor(ColorUtils.GetShaderColorId(), ColorUtils.cityBorderEnemyColor);
				circleRenderer.materials[0].SetColor(ColorUtils.GetShaderColorId(), ColorUtils.cityRingEnemyColor);
				break;

			case PlayerAlignmentType.Friendly:
				// Allies other than the current player get the alliance icon; the player's own
				// city gets no icon and the friendly owner text colour.
				if (!city.Owner.IsCurrentPlayer())
				{
					ownerIcon.enabled = true;
					ownerIcon.sprite = ResourceManager.GetMarchResources().worldIconAlliance;
				}
				else
				{
					ownerIcon.enabled = false;
				}

				ownerText.color = city.Owner.IsCurrentPlayer() ? ColorUtils.ownerTextFriendlyColor : Color.white;
				allianceText.color = ColorUtils.allianceTextFriendlyColor;
				healthBarBG.color = ColorUtils.healthBGFriendlyColor;
				healthBarFill.color = ColorUtils.healthBarFriendlyColor;
				cityRenderer.materials[0].SetColor(ColorUtils.GetShaderColorId(), ColorUtils.cityCenterFriendlyColor);
				outlineRenderer.materials[0].SetColor(ColorUtils.GetShaderColorId(), ColorUtils.cityOutlineFriendlyColor);
				borderRenderer.materials[0].SetColor(ColorUtils.GetShaderColorId(), ColorUtils.cityBorderFriendlyColor);
				circleRenderer.materials[0].SetColor(ColorUtils.GetShaderColorId(), ColorUtils.cityRingFriendlyColor);
				break;

			case PlayerAlignmentType.NonAggression:
				ownerIcon.enabled = true;
				ownerIcon.sprite = ResourceManager.GetMarchResources().worldIconNAP;
				ownerText.color = Color.white;
				allianceText.color = ColorUtils.allianceTextNAPColor;
				healthBarBG.color = ColorUtils.healthBGNAPColor;
				healthBarFill.color = ColorUtils.healthBarNAPColor;
				cityRenderer.materials[0].SetColor(ColorUtils.GetShaderColorId(), ColorUtils.cityCenterNAPColor);
				outlineRenderer.materials[0].SetColor(ColorUtils.GetShaderColorId(), ColorUtils.cityOutlineNAPColor);
				borderRenderer.materials[0].SetColor(ColorUtils.GetShaderColorId(), ColorUtils.cityBorderNAPColor);
				circleRenderer.materials[0].SetColor(ColorUtils.GetShaderColorId(), ColorUtils.cityRingNAPColor);
				break;
		}
	}

	/// <summary>
	/// The spinner is shown only when the current player has an alliance, the city's owner is in
	/// the same alliance and a briefing rally exists at the city's coordinates. It is created once
	/// at a fixed local offset and afterwards only toggled.
	/// </summary>
	private void UpdateRallySpinner(Player player, City city)
	{
		if (rallySpinnerPrefab == null)
		{
			return;
		}

		// Only display rally spinner for self + alliance
		Player currentPlayer = Player.GetCurrentPlayer();
		if (!currentPlayer.HasAlliance())
		{
			if (rallySpinner != null)
			{
				rallySpinner.SetActive(false);
			}
		}
		else if (player.allianceUID.GetUniqueId() == currentPlayer.allianceUID.GetUniqueId() &&
				 HasAllianceRallyActive(currentPlayer, city.X, city.Y))
		{
			// Add rally spinner
			if (rallySpinner == null)
			{
				rallySpinner = UnityUtils.Instantiate(rallySpinnerPrefab.gameObject, gameObject);
				rallySpinner.transform.localPosition = new Vector3(-30, 0, -9);
			}
			else
			{
				rallySpinner.SetActive(true);
			}
		}
		else
		{
			// Remove rally spinner
			if (rallySpinner != null)
			{
				rallySpinner.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns false without a network alliance or with an empty rally cache; otherwise it asks the
	/// cache for a briefing rally at these coordinates.
	/// </summary>
	private bool HasAllianceRallyActive(Player currentPlayer, int x, int y)
	{
		// Search for valid rally
		if (currentPlayer.NetworkAlliance == null)
		{
			return false;
		}

		AllianceRallyCache cache = currentPlayer.Controller.GetRallyCache();
		if (!cache.HasRallies())
		{
			return false;
		}

		return cache.GetBriefingRally(x, y) != null;
	}

	protected override void Hide()
	{
		base.Hide();
		// Destroys rather than disables, so a reused marker never keeps a shield or spinner from
		// its previous city.
		if (shield != null)
		{
			Destroy(shield);
		}

		if (rallySpinner != null)
		{
			Destroy(rallySpinner);
		}
	}

	protected override void UpdateLevel()
	{
		var hq = city.GetStructureByBuildingType(StructureType.Headquarters);
		// The level comes from the headquarters structure, and a city without one shows 1.
		var level = hq != null ? hq.Level : 1;
		levelText.text = level.ToString();
	}

	private void UpdateShield(City city)
	{
		if (city.HasShield())
		{
			if (shield == null)
			{
				var shieldPrefab = ResourceManager.GetTileInfoPanelResources().cityShieldPrefab;
				shield = UnityUtils.Instantiate(shieldPrefab.gameObject, gameObject);
				// Raises the shield to a local y of 70.
				shield.transform.localPosition = new Vector3(shield.transform.localPosition.x, 70, shield.transform.localPosition.y);
			}
		}
		else
		{
			if (shield != null)
			{
				Destroy(shield);
			}
		}
	}

	private void UpdateAntiScout(City city)
	{
		if (antiScout != null)
		{
			// The null check lets prefabs without an anti-scout object skip this step.
			antiScout.SetActive(city.HasAntiScout());
		}
	}

	private void UpdateTitleMedal(Player player)
	{
		if (player.Title == null)
		{
			titleMedalIcon.gameObject.SetActive(false);
		}
		else
		{
			titleMedalIcon.gameObject.SetActive(true);
			var title = player.Title;
			// Realm leaders get the defender icon. Other titles get the debuff icon when the first
			// stat's modifier is negative and the buff icon otherwise, including at 0. This branch
			// needs stats to have at least one entry.
			if (title.Subtype.Equals("realm_leader"))
			{
				titleMedalIcon.sprite = ResourceManager.GetTitleSpriteResource("icon_title_defender");
			}
			else
			{
				titleMedalIcon.sprite = title.stats[0].Modifier < 0 ?
					ResourceManager.GetTitleSpriteResource("icon_title_debuff") : ResourceManager.GetTitleSpriteResource("icon_title_buff");
			}
		}
	}
}
