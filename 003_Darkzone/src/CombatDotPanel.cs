/*
 * Animates a battle between two sides as coloured dots that advance, fire missiles, lasers and
 * bullets at each other, fade out and retreat. Awake caches each dot's resting and off-screen
 * position, Init sizes how many dots each side shows, and Show slides them in and starts four
 * looping gunfire coroutines. SetLosses, SetHeroDamage and SetCityDamage launch shot coroutines
 * from live dots of one side at dots of the other, while shared counters and hero and city flags
 * tell every loop which dots still exist. Init must precede Show; RetreatDots or
 * StopGunfireRoutine end gunfire by clearing doGunfire.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CombatDotPanel : MonoBehaviour
{
	/// <summary>
	/// Used in index order: only the first maxAttackerDots are shown, and losses remove the highest
	/// live indices, so every index below currentAttackerDots is a live dot.
	/// </summary>
	public Image[] attackerDots;
	public Image[] defenderDots;
	/// <summary>
	/// Besides being hero markers, their editor materials are cached in Awake as the two side
	/// colour materials.
	/// </summary>
	public Image attackerHeroDot, defenderHeroDot;
	/// <summary>
	/// Enabled only when Init receives a city subtype; it is then the spawn point of defender dots
	/// and the last fallback shooter or target after dots and hero are gone.
	/// </summary>
	public Image defenderCityImage;

	/// <summary>
	/// These replace the usual defender colour material when Show receives a location subtype:
	/// alien for "invasion" or "crashed", black ops for any other.
	/// </summary>
	public Material alienDotMaterial, blackOpsDotMaterial;

	public GameObject bulletPrefab;
	public GameObject alienBulletPrefab;
	public GameObject attackerMissilePrefab;
	public GameObject defenderMissilePrefab;
	public GameObject blackOpsMissilePrefab;
	public GameObject attackerExplosionPrefab;
	public GameObject defenderExplosionPrefab;
	public GameObject alienExplosionPrefab;
	public GameObject blackOpsExplosionPrefab;
	public GameObject muzzleFlashPrefab;
	public GameObject alienMuzzleFlashPrefab;

	public GameObject attackerLaserPrefab;
	public GameObject defenderLaserPrefab;
	public GameObject alienLaserPrefab;
	public GameObject attackerEnergyPrefab;
	public GameObject defenderEnergyPrefab;
	public GameObject alienEnergyPrefab;

	public GameObject retreatEffectPrefab;

	/// <summary>
	/// Volume scales passed to PlaySingleCombatSFX for each kind of shot sound.
	/// </summary>
	private static float
		BulletVolume = 0.6f,
			MissileVolume = 0.7f,
			ExplosionVolume = 1.3f,
			LaserVolume = 0.7f;

	/// <summary>
	/// Only the first four dots of one loss batch play sound; they fire on a fixed stagger of
	/// LossMaxDelay / LossSoundLimit = 0.15 s (0, 0.15, 0.3, 0.45 s), and the rest start at a
	/// random moment within 0.6 s.
	/// </summary>
	private static int LossSoundLimit = 4;
	private static float
		LossMaxDelay = 0.6f,
			BulletDuration = 0.3f,
			BulletDelay = 0.12f;
	/// <summary>
	/// Integer Random.Range excludes its upper bound, so the burst loop's bound is a value from 3
	/// to 9, drawn again on each pass.
	/// </summary>
	private static int
		BulletMin = 3,
			BulletMax = 10;
	private static float BulletPauseDuration = 0.5f;

	private static float MissileDuration = 1;

	/// <summary>
	/// Added to the Atan2 direction angle for missiles and bullets: an upward flight gives 90 + 270
	/// = 360, which is no rotation at all.
	/// </summary>
	private static float UpRotation = 270f;

	/// <summary>
	/// Duration of both the advance and retreat tweens and of the city colour fade; Show returns it
	/// to the caller.
	/// </summary>
	private static float DotAdvanceTime = 1f;

	/// <summary>
	/// Awake subtracts these for attacker dots and adds them for defender dots, so with Y negative
	/// an attacker retreat point is x - 300, y + 400 and a defender one is x + 300, y - 400.
	/// </summary>
	private static float RetreatMoveX = 300f,
		RetreatMoveY = -400f,
		RetreatMaxDelay = 1f;

	/// <summary>
	/// Same sign pattern as the dot offsets, applied to the retreat effect: the attacker's moves by
	/// -60, +80 and the defender's by +60, -80.
	/// </summary>
	private static float RetreatEffectMoveX = 60f,
		RetreatEffectMoveY = -80f;

	private static float DestroyMuzzleFlashTime = 0.3f;

	/// <summary>
	/// Decides which side wears the attacker-named materials and prefabs: those always go to the
	/// current player's side, the defender-named ones to the opponent.
	/// </summary>
	private bool isCurrentPlayerAttacker;
	private Material attackerDotMaterial, defenderDotMaterial;

	/// <summary>
	/// Parallel to attackerDots and defenderDots by index; filled once in Awake and never changed.
	/// </summary>
	private Vector2[] attackerDotsDefaultPos;
	private Vector2[] defenderDotsDefaultPos;
	private Vector2[] attackerDotsRetreatPos;
	private Vector2[] defenderDotsRetreatPos;

	private Vector2 attackerHeroDotDefaultPos;
	private Vector2 defenderHeroDotDefaultPos;
	private Vector2 attackerHeroDotRetreatPos;
	private Vector2 defenderHeroDotRetreatPos;

	/// <summary>
	/// Used only to fade in the city image, which takes DefenderColor when the current player
	/// attacks and AttackerColor otherwise.
	/// </summary>
	private static Color AttackerColor = new Color(0f, 0.7f, 0.9f, 1);
	private static Color DefenderColor = new Color(1f, 0.43f, 0f, 1);

	// Laser values
	private static float
		LaserDuration = 1f,
		LaserGrowDuration = 0.3f,
		LaserTilingDistance = 300f;

	/// <summary>
	/// max* is the count shown after Show; current* is the count still alive, lowered by SetLosses
	/// and set to 0 by RetreatDots.
	/// </summary>
	private int maxAttackerDots, maxDefenderDots, currentAttackerDots, currentDefenderDots;
	private long attackerTotalUnitCount, defenderTotalUnitCount, attackerCurrentUnitCount, defenderCurrentUnitCount;
	private bool hasAttackerHero, hasDefenderHero, hasDefenderCity, isDefenderHuman;
	/// <summary>
	/// Read at the top of all four gunfire loops; clearing it lets each loop finish its current
	/// burst and pause and then exit.
	/// </summary>
	private bool doGunfire;

	private GameObject retreatEffect;

	/// <summary>
	/// Resource names for ResourceManager.GetSoundFXResource; gunfire loops cycle through a list in
	/// order, other shots pick one at random.
	/// </summary>
	private static string[] SoundsGunA = { "ui_combat_gun_a_1", "ui_combat_gun_a_2", "ui_combat_gun_a_3", "ui_combat_gun_a_4" };
	private static string[] SoundsGunB = { "ui_combat_gun_b_1", "ui_combat_gun_b_2", "ui_combat_gun_b_3" };
	private static string[] SoundsGunC = { "ui_combat_gun_c_1" };
	private static string[] SoundsMissiles = { "ui_combat_missile_launch_1", "ui_combat_missile_launch_2" };
	private static string[] SoundsExplosions = { "ui_combat_explosion_1", "ui_combat_explosion_2", "ui_combat_explosion_3", "ui_combat_explosion_4", "ui_combat_explosion_5", "ui_combat_explosion_6", "ui_combat_explosion_7" };
	private static string[] SoundsLasers = { "ui_combat_laser_1" };
	private static string[] SoundsLaserShots = { "ui_combat_lasershot_1" };

	/// <summary>
	/// Set by Show; null means a human opponent with no location type.
	/// </summary>
	private string locationSubtype;

	/// <summary>
	/// Reads each dot's anchoredPosition as its resting position, so dots must be laid out at rest
	/// in the scene before Awake runs.
	/// </summary>
	private void Awake()
	{
		// Populate defaults
		attackerDotsDefaultPos = new Vector2[attackerDots.Length];
		attackerDotsRetreatPos = new Vector2[attackerDots.Length];
		for (int i = 0; i < attackerDots.Length; ++i)
		{
			// Taken as Vector3 so the offsets can be applied before it is stored back as Vector2.
			Vector3 tempPos = attackerDots[i].GetComponent<RectTransform>().anchoredPosition;
			attackerDotsDefaultPos[i] = tempPos;
			tempPos.x -= RetreatMoveX;
			tempPos.y -= RetreatMoveY;
			attackerDotsRetreatPos[i] = tempPos;
		}

		defenderDotsDefaultPos = new Vector2[defenderDots.Length];
		defenderDotsRetreatPos = new Vector2[defenderDots.Length];
		for (int i = 0; i < defenderDots.Length; ++i)
		{
			Vector3 tempPos = defenderDots[i].GetComponent<RectTransform>().anchoredPosition;
			defenderDotsDefaultPos[i] = tempPos;
			tempPos.x += RetreatMoveX;
			tempPos.y += RetreatMoveY;
			defenderDotsRetreatPos[i] = tempPos;
		}

		// The chained assignment copies the same position into both fields; only the retreat copy
		// is then offset.
		attackerHeroDotDefaultPos = attackerHeroDotRetreatPos = attackerHeroDot.GetComponent<RectTransform>().anchoredPosition;
		attackerHeroDotRetreatPos.x -= RetreatMoveX;
		attackerHeroDotRetreatPos.y -= RetreatMoveY;
		defenderHeroDotDefaultPos = defenderHeroDotRetreatPos = defenderHeroDot.GetComponent<RectTransform>().anchoredPosition;
		defenderHeroDotRetreatPos.x += RetreatMoveX;
		defenderHeroDotRetreatPos.y += RetreatMoveY;

		// Show later overwrites the hero dots' materials, but these cached references keep the two
		// original colour materials.
		attackerDotMaterial = attackerHeroDot.material;
		defenderDotMaterial = defenderHeroDot.material;
	}

	/// <summary>
	/// Must run before Show, which reads maxAttackerDots, maxDefenderDots and hasDefenderCity set
	/// here.
	/// </summary>
	public void Init(bool isCurrentPlayerAttacker, long attackerTotalUnitCount, long defenderTotalUnitCount, bool hasAttackerHero, bool hasDefenderHero, CombatDisplayData displayData)
	{
		this.isCurrentPlayerAttacker = isCurrentPlayerAttacker;
		this.attackerTotalUnitCount = attackerCurrentUnitCount = attackerTotalUnitCount;
		this.defenderTotalUnitCount = defenderCurrentUnitCount = defenderTotalUnitCount;
		this.hasAttackerHero = hasAttackerHero;
		this.hasDefenderHero = hasDefenderHero;

		// Each side's dot count scales with its strength against the other, capped at the whole
		// array: with 10 dots, 500 attackers against 2000 defenders give 500/2000 = 0.25, so
		// ceil(2.5) = 3 attacker dots, while the defender ratio 4 is capped to 1 for all 10 dots.
		float attackerAbsorption = (float)attackerTotalUnitCount / defenderTotalUnitCount;
		attackerAbsorption = attackerAbsorption > 1 ? 1 : attackerAbsorption;
		this.maxAttackerDots = this.currentAttackerDots = (int)Math.Ceiling(attackerDots.Length * attackerAbsorption);
		float defenderAbsorption = (float)defenderTotalUnitCount / attackerTotalUnitCount;
		defenderAbsorption = defenderAbsorption > 1 ? 1 : defenderAbsorption;
		this.maxDefenderDots = this.currentDefenderDots = (int)Math.Ceiling(defenderDots.Length * defenderAbsorption);

		// The image is enabled but fully transparent here; Show fades it in.
		if (displayData.citySubtype != null)
		{
			hasDefenderCity = true;
			defenderCityImage.enabled = true;
			defenderCityImage.color = Color.clear;

			// Only home and outpost set a sprite, so other city types keep the image's current
			// sprite; an outpost whose core subtype is "outpost_harvest" gets the harvest icon,
			// any other the strategic one.
			CityType cityType = EnumUtils.GetCityType(displayData.citySubtype);
			MarchResources marchResources = ResourceManager.GetMarchResources();
			switch (cityType)
			{
				case CityType.home:
					defenderCityImage.sprite = marchResources.iconCity;
					break;
				case CityType.outpost:
					defenderCityImage.sprite = displayData.cityCoreSubtype.Equals("outpost_harvest") ? marchResources.iconOutpostHarvest : marchResources.iconOutpostStrategic;
					break;
			}
		}
		else
		{
			hasDefenderCity = false;
			defenderCityImage.enabled = false;
		}
	}

	/// <summary>
	/// Clearing every dot colour lets the next Show start them invisible, because AdvanceDot tweens
	/// the colour up to white.
	/// </summary>
	public void Hide()
	{
		gameObject.SetActive(false);

		foreach (Image dot in attackerDots)
		{
			dot.color = Color.clear;
		}
		foreach (Image dot in defenderDots)
		{
			dot.color = Color.clear;
		}
		attackerHeroDot.color = Color.clear;
		defenderHeroDot.color = Color.clear;
	}

	/// <summary>
	/// Null subtype gives the colour material opposite the current player's; "invasion" or
	/// "crashed" gives the alien material, any other subtype black ops.
	/// </summary>
	private Material GetDefenderDotMaterial(bool isCurrentPlayerAttacker)
	{
		if (locationSubtype == null)
		{
			return isCurrentPlayerAttacker ? defenderDotMaterial : attackerDotMaterial;
		}
		else
		{
			if (locationSubtype.Contains("invasion") || locationSubtype.Contains("crashed"))
			{
				return alienDotMaterial;
			}
			else
			{
				return blackOpsDotMaterial;
			}
		}
	}

	/// <summary>
	/// The returned DotAdvanceTime does not include the random start delay of up to RetreatMaxDelay
	/// per dot; gunfire waits DotAdvanceTime + RetreatMaxDelay = 2 s, when every dot has arrived.
	/// </summary>
	public float Show(string locationSubtype)
	{
		gameObject.SetActive(true);

		this.locationSubtype = locationSubtype;
		// Black-ops locations count as human; only "invasion" or "crashed" make the defender
		// non-human, which switches bullets, lasers, muzzle flashes and gunfire sounds to alien
		// ones.
		bool isDefenderHuman = locationSubtype == null || (!locationSubtype.Contains("invasion") && !locationSubtype.Contains("crashed"));
		this.isDefenderHuman = isDefenderHuman;

		// This local shadows the field: the attacker side gets the current player's colour
		// material when the current player attacks, else the opposing one.
		Material attackerDotMaterial = isCurrentPlayerAttacker ? this.attackerDotMaterial : this.defenderDotMaterial;
		Material defenderDotMaterial = GetDefenderDotMaterial(isCurrentPlayerAttacker);

		for (int i = 0; i < maxAttackerDots; ++i)
		{
			attackerDots[i].GetComponent<RectTransform>().anchoredPosition = attackerDotsRetreatPos[i];
			attackerDots[i].material = attackerDotMaterial;
			AdvanceDot(attackerDots[i], (Vector3)attackerDotsDefaultPos[i]);
		}
		for (int i = 0; i < maxDefenderDots; ++i)
		{
			// With a city, every defender dot starts stacked on the city image and spreads out to
			// its resting position; otherwise each starts from its own retreat position.
			Vector2 defenderDotsRetreatPos = hasDefenderCity ? defenderCityImage.GetComponent<RectTransform>().anchoredPosition : this.defenderDotsRetreatPos[i];
			defenderDots[i].GetComponent<RectTransform>().anchoredPosition = defenderDotsRetreatPos;
			defenderDots[i].material = defenderDotMaterial;
			AdvanceDot(defenderDots[i], (Vector3)defenderDotsDefaultPos[i]);
		}

		if (hasAttackerHero)
		{
			attackerHeroDot.GetComponent<RectTransform>().anchoredPosition = attackerHeroDotRetreatPos;
			attackerHeroDot.material = attackerDotMaterial;
			AdvanceDot(attackerHeroDot, (Vector3)attackerHeroDotDefaultPos);
		}
		if (hasDefenderHero)
		{
			Vector2 defenderHeroDotRetreatPos = hasDefenderCity ? defenderCityImage.GetComponent<RectTransform>().anchoredPosition : this.defenderHeroDotRetreatPos;
			defenderHeroDot.GetComponent<RectTransform>().anchoredPosition = defenderHeroDotRetreatPos;
			defenderHeroDot.material = defenderDotMaterial;
			AdvanceDot(defenderHeroDot, (Vector3)defenderHeroDotDefaultPos);
		}
		if (hasDefenderCity)
		{
			defenderCityImage.DOColor(isCurrentPlayerAttacker ? DefenderColor : AttackerColor, DotAdvanceTime);
		}

		StartGunfireRoutine(DotAdvanceTime + RetreatMaxDelay);

		return DotAdvanceTime;
	}

	/// <summary>
	/// Waits a random 0 to 1 s, then moves with an OutCirc ease while the colour tweens to opaque
	/// white in parallel through Join.
	/// </summary>
	private void AdvanceDot(Image dot, Vector3 position)
	{
		Sequence mySequence = DOTween.Sequence();
		mySequence.AppendInterval(UnityEngine.Random.Range(0f, RetreatMaxDelay));
		mySequence.Append(dot.GetComponent<RectTransform>().DOAnchorPos(position, DotAdvanceTime).SetEase(Ease.OutCirc));
		mySequence.Join(dot.DOColor(Color.white, DotAdvanceTime));
		mySequence.Play();
	}

	/// <summary>
	/// step is the dot's index within the current loss batch: with sound, step 2 starts at 2 * 0.15
	/// = 0.3 s.
	/// </summary>
	private float GetStartDelayTime(bool doSound, int step)
	{
		return doSound ? step * (LossMaxDelay / LossSoundLimit) : UnityEngine.Random.Range(0f, LossMaxDelay);
	}

	/// <summary>
	/// true means missiles, false lasers: with no subtype tiers up to 3 use missiles, alien
	/// locations always use lasers, black-ops locations always missiles.
	/// </summary>
	private bool DoMissileAttack(float currentOpposingTier)
	{
		if (locationSubtype == null)
		{
			return currentOpposingTier <= 3;
		}
		else
		{
			if (locationSubtype.Contains("invasion") || locationSubtype.Contains("crashed"))
			{
				return false;
			}
			else
			{
				return true;
			}
		}
	}

	/// <summary>
	/// isAttacker names the side taking damage; the other side does the shooting. Dots are rescaled
	/// against the side's own total: maxAttackerDots 6, total 1000 and 450 left give ceil(6 * 0.45)
	/// = 3, so dots 3 to 5 are shot down.
	/// </summary>
	public void SetLosses(bool isAttacker, long damage, float currentOpposingTier)
	{
		if (isAttacker)
		{
			attackerCurrentUnitCount -= damage;
			attackerCurrentUnitCount = attackerCurrentUnitCount < 0 ? 0 : attackerCurrentUnitCount;
			float attackerAbsorption = (float)attackerCurrentUnitCount / attackerTotalUnitCount;
			int newDots = (int)Math.Ceiling(maxAttackerDots * attackerAbsorption);

			// When there are no defender dots or the tier is not positive, the defender hero and
			// then the city fire missiles instead; with neither, the count still drops but nothing
			// is animated.
			if (currentDefenderDots > 0 && currentOpposingTier > 0)
			{
				DoLossesAttack(isAttacker, newDots, DoMissileAttack(currentOpposingTier), defenderDots, currentDefenderDots);
			}
			else
			{
				if (hasDefenderHero)
				{
					DoLossesAttack(isAttacker, newDots, true, defenderHeroDot);
				}
				else if (hasDefenderCity)
				{
					DoLossesAttack(isAttacker, newDots, true, defenderCityImage);
				}
			}
			// Must follow DoLossesAttack, which reads the old count to find the dots to remove;
			// updating first would leave it nothing to do.
			currentAttackerDots = newDots;
		}
		else
		{
			defenderCurrentUnitCount -= damage;
			defenderCurrentUnitCount = defenderCurrentUnitCount < 0 ? 0 : defenderCurrentUnitCount;
			float defenderAbsorption = (float)defenderCurrentUnitCount / defenderTotalUnitCount;
			int newDots = (int)Math.Ceiling(maxDefenderDots * defenderAbsorption);

			// Unlike the attacker branch there is no tier check here, and only the attacker hero
			// serves as fallback shooter.
			if (currentAttackerDots > 0)
			{
				DoLossesAttack(isAttacker, newDots, DoMissileAttack(currentOpposingTier), attackerDots, currentAttackerDots);
			}
			else
			{
				if (hasAttackerHero)
				{
					DoLossesAttack(isAttacker, newDots, true, attackerHeroDot);
				}
			}
			currentDefenderDots = newDots;
		}
	}

	/// <summary>
	/// Removes indices newTargetDots to the old live count of the hit side: old 5 and new 3 hit
	/// dots 3 and 4 as batch steps 0 and 1. If the new count is not lower, nothing fires. With one
	/// source, Random.Range(0, 0) returns 0.
	/// </summary>
	private void DoLossesAttack(bool isAttacker, int newTargetDots, bool doMissile, Image[] sourceImages, int currentSources)
	{
		int currentDots = isAttacker ? currentAttackerDots : currentDefenderDots;
		Image[] targetDots = isAttacker ? attackerDots : defenderDots;
		for (int i = newTargetDots; i < currentDots; ++i)
		{
			bool doSound = (i - newTargetDots) < LossSoundLimit;
			Image source = sourceImages[UnityEngine.Random.Range(0, currentSources - 1)];
			if (doMissile)
			{
				StartCoroutine(SpawnMissileRoutine(isAttacker, source, targetDots[i], true, doSound, GetStartDelayTime(doSound, i - newTargetDots)));
			}
			else
			{
				StartCoroutine(LaserRoutine(isAttacker, source, targetDots[i], true, doSound, GetStartDelayTime(doSound, i - newTargetDots)));
			}
		}
	}

	/// <summary>
	/// Wraps one shooter, such as a hero dot or the city, into a one-element source array.
	/// </summary>
	private void DoLossesAttack(bool isAttacker, int newDots, bool doMissile, Image sourceImage)
	{
		DoLossesAttack(isAttacker, newDots, doMissile, new Image[] { sourceImage }, 1);
	}

	/// <summary>
	/// isAttacker names the side whose hero is hit. The hero flag is cleared on death before
	/// animating, so later gunfire and losses no longer pick that hero; the dot fades only when
	/// isDead is true.
	/// </summary>
	public void SetHeroDamage(bool isAttacker, bool isDead, float currentOpposingTier)
	{
		if (isAttacker)
		{
			hasAttackerHero = !isDead;
			if (currentDefenderDots > 0)
			{
				// The variable named target is passed as the shooter; the hero dot is the
				// destination.
				Image target = defenderDots[UnityEngine.Random.Range(0, currentDefenderDots - 1)];
				if (DoMissileAttack(currentOpposingTier))
				{
					StartCoroutine(SpawnMissileRoutine(isAttacker, target, attackerHeroDot, isDead, true, 0));
				}
				else
				{
					StartCoroutine(LaserRoutine(isAttacker, target, attackerHeroDot, isDead, true, 0));
				}
			}
			else
			{
				if (hasDefenderHero)
				{
					StartCoroutine(LaserRoutine(isAttacker, defenderHeroDot, attackerHeroDot, isDead, true, 0));
				}
				else if (hasDefenderCity)
				{
					StartCoroutine(LaserRoutine(isAttacker, defenderCityImage, attackerHeroDot, isDead, true, 0));
				}
				else if (isDead)
				{
					this.attackerHeroDot.DOFade(0, 0.1f);
				}
			}
		}
		else
		{
			hasDefenderHero = !isDead;
			if (currentAttackerDots > 0)
			{
				Image target = attackerDots[UnityEngine.Random.Range(0, currentAttackerDots - 1)];
				// This branch chooses by tier alone, so the location subtype does not affect it.
				if (currentOpposingTier <= 3)
				{
					StartCoroutine(SpawnMissileRoutine(isAttacker, target, defenderHeroDot, isDead, true, 0));
				}
				else
				{
					StartCoroutine(LaserRoutine(isAttacker, target, defenderHeroDot, isDead, true, 0));
				}
			}
			else
			{
				if (hasAttackerHero)
				{
					StartCoroutine(LaserRoutine(isAttacker, attackerHeroDot, defenderHeroDot, isDead, true, 0));
				}
				else if (isDead)
				{
					this.defenderHeroDot.DOFade(0, 0.1f);
				}
			}
		}
	}

	/// <summary>
	/// The city is always the destination, so false is passed as isAttacker to select the
	/// defender-side explosion; attacker dots, then the attacker hero, are the shooters.
	/// </summary>
	public void SetCityDamage(bool isDestroyed, float currentOpposingTier)
	{
		if (currentAttackerDots > 0)
		{
			Image target = attackerDots[UnityEngine.Random.Range(0, currentAttackerDots - 1)];
			if (currentOpposingTier <= 3)
			{
				StartCoroutine(SpawnMissileRoutine(false, target, defenderCityImage, isDestroyed, true, 0));
			}
			else
			{
				StartCoroutine(LaserRoutine(false, target, defenderCityImage, isDestroyed, true, 0));
			}
		}
		else
		{
			if (hasAttackerHero)
			{
				StartCoroutine(LaserRoutine(false, attackerHeroDot, defenderCityImage, isDestroyed, true, 0));
			}
			else if (isDestroyed)
			{
				this.defenderCityImage.DOFade(0, 0.1f);
			}
		}
	}

	/// <summary>
	/// Positions are read after the start delay, so the shot uses where the dots are at launch. The
	/// routine waits the full flight time before fading the target and exploding, so the hit
	/// coincides with the missile's arrival.
	/// </summary>
	private IEnumerator SpawnMissileRoutine(bool isAttacker, Image sourceDot, Image destinationDot, bool fadeDestinationDot, bool doSound, float startDelayTime)
	{
		yield return new WaitForSeconds(startDelayTime);

		Vector3 sourcePosition = sourceDot.GetComponent<RectTransform>().anchoredPosition;
		Vector3 destinationPosition = destinationDot.GetComponent<RectTransform>().anchoredPosition;

		GameObject missilePrefab = GetMissilePrefab(isAttacker, isCurrentPlayerAttacker);
		LaunchMissile(missilePrefab, sourcePosition, destinationPosition, MissileDuration);

		SpawnMuzzleFlash(sourcePosition, destinationPosition, isAttacker || isDefenderHuman);

		if (doSound)
		{
			SoundManager.instance.PlaySingleCombatSFX(ResourceManager.GetSoundFXResource(SoundsMissiles[UnityEngine.Random.Range(0, SoundsMissiles.Length - 1)]), MissileVolume);
		}

		yield return new WaitForSeconds(MissileDuration);

		if (fadeDestinationDot)
		{
			destinationDot.DOFade(0, 0.1f);
		}

		GameObject explosionPrefab = GetExplosionPrefab(isAttacker, isCurrentPlayerAttacker);
		SpawnExplosion(explosionPrefab, destinationPosition, doSound);
	}

	/// <summary>
	/// isAttacker true means the defender shoots: with no subtype it gets the opponent-colour
	/// prefab, at alien locations defenderMissilePrefab, elsewhere the black-ops one; when the
	/// attacker shoots it gets the current player's prefab if the current player attacks.
	/// </summary>
	private GameObject GetMissilePrefab(bool isAttacker, bool isCurrentPlayerAttacker)
	{
		if (isAttacker)
		{
			if (locationSubtype == null)
			{
				return isCurrentPlayerAttacker ? defenderMissilePrefab : attackerMissilePrefab;
			}
			else
			{
				if (locationSubtype.Contains("invasion") || locationSubtype.Contains("crashed"))
				{
					return defenderMissilePrefab;
				}
				else
				{
					return blackOpsMissilePrefab;
				}
			}
		}
		else
		{
			return isCurrentPlayerAttacker ? attackerMissilePrefab : defenderMissilePrefab;
		}
	}

	/// <summary>
	/// The explosion's colour follows the side being hit, with alien or black-ops variants when a
	/// defender with a location subtype is hit.
	/// </summary>
	private GameObject GetExplosionPrefab(bool isAttacker, bool isCurrentPlayerAttacker)
	{
		if (isAttacker)
		{
			return isCurrentPlayerAttacker ? attackerExplosionPrefab : defenderExplosionPrefab;
		}
		else
		{
			if (locationSubtype == null)
			{
				return isCurrentPlayerAttacker ? defenderExplosionPrefab : attackerExplosionPrefab;
			}
			else
			{
				if (locationSubtype.Contains("invasion") || locationSubtype.Contains("crashed"))
				{
					return alienExplosionPrefab;
				}
				else
				{
					return blackOpsExplosionPrefab;
				}
			}
		}
	}

	/// <summary>
	/// Shared by missiles and gunfire bullets. Rotate adds to the prefab's existing rotation, and
	/// the sequence flies linearly, then fades the missile while pulling trail and flare back to
	/// its origin, then grows and fades the flare.
	/// </summary>
	private void LaunchMissile(GameObject missilePrefab, Vector3 sourcePosition, Vector3 destinationPosition, float duration)
	{
		GameObject missile = UnityUtils.InstantiateFromPrefab(missilePrefab.gameObject, transform);
		CombatMissile combatMissile = missile.GetComponent<CombatMissile>();
		missile.GetComponent<RectTransform>().anchoredPosition = sourcePosition;

		// Setup rotation
		Vector3 difference = destinationPosition - sourcePosition;
		float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg + UpRotation;
		missile.GetComponent<RectTransform>().Rotate(new Vector3(0, 0, rotationZ));

		// Do missile animation
		Sequence mySequence = DOTween.Sequence();
		mySequence.Append(missile.GetComponent<RectTransform>().DOAnchorPos(destinationPosition, duration).SetEase(Ease.Linear));
		mySequence.Append(combatMissile.missileImage.DOFade(0, 0.1f));
		mySequence.Join(combatMissile.trail.GetComponent<RectTransform>().DOAnchorPos(Vector3.zero, 0.2f));
		if (combatMissile.flareImage != null)
		{
			mySequence.Join(combatMissile.flareImage.GetComponent<RectTransform>().DOAnchorPos(Vector3.zero, 0.2f));
			mySequence.Append(combatMissile.flareImage.GetComponent<RectTransform>().DOScale(3f, 0.5f));
			mySequence.Join(combatMissile.flareImage.DOFade(0, 0.2f));
		}
		mySequence.Play();

		// Cleanup
		float destroyDelayTime = MissileDuration + combatMissile.trail.time;
		Destroy(missile, destroyDelayTime);
	}

	/// <summary>
	/// Random spin gives each explosion a different orientation; the object is destroyed after the
	/// length of the animator's current state on layer 0, read right after spawning.
	/// </summary>
	private void SpawnExplosion(GameObject explosionPrefab, Vector3 position, bool doSound)
	{
		GameObject explosionObject = UnityUtils.InstantiateFromPrefab(explosionPrefab.gameObject, transform);
		explosionObject.GetComponent<RectTransform>().anchoredPosition = position;
		explosionObject.GetComponent<RectTransform>().Rotate(new Vector3(0, 0, UnityEngine.Random.Range(0, 360f)));

		// Cleanup
		CombatExplosion explosion = explosionObject.GetComponent<CombatExplosion>();
		AnimatorStateInfo animDuration = explosion.explosionAnimator.GetCurrentAnimatorStateInfo(0);

		if (doSound)
		{
			SoundManager.instance.PlaySingleCombatSFX(ResourceManager.GetSoundFXResource(SoundsExplosions[UnityEngine.Random.Range(0, SoundsExplosions.Length - 1)]), ExplosionVolume);
		}

		Destroy(explosionObject, animDuration.length);
	}

	/// <summary>
	/// Unlike the missile routine, positions are read before the start delay, so the beam aims
	/// where the dots were when the routine was started. Timeline: grow 0.3 s, hold 1 s, shrink 0.3
	/// s.
	/// </summary>
	private IEnumerator LaserRoutine(bool isAttacker, Image sourceDot, Image destinationDot, bool fadeDestinationDot, bool doSound, float startDelayTime)
	{
		Vector3 sourcePosition = sourceDot.GetComponent<RectTransform>().anchoredPosition;
		Vector3 destinationPosition = destinationDot.GetComponent<RectTransform>().anchoredPosition;

		yield return new WaitForSeconds(startDelayTime);

		// Instantiate
		GameObject laserPrefab = isAttacker
			? (isDefenderHuman ? (isCurrentPlayerAttacker ? defenderLaserPrefab : attackerLaserPrefab) : alienLaserPrefab)
			: (isCurrentPlayerAttacker ? attackerLaserPrefab : defenderLaserPrefab);
		GameObject laserObject = UnityUtils.InstantiateFromPrefab(laserPrefab.gameObject, transform);
		LineRenderer line = laserObject.GetComponent<LineRenderer>();
		line.SetPosition(0, sourcePosition);
		line.sortingLayerName = "UI";
		line.sortingOrder = 2;
		// Scheduled up front for 0.3 + 1 + 0.3 = 1.6 s, the full grow, hold and shrink time.
		Destroy(laserObject, LaserGrowDuration + LaserDuration + LaserGrowDuration);

		if (doSound)
		{
			SoundManager.instance.PlaySingleCombatSFX(ResourceManager.GetSoundFXResource(SoundsLasers[UnityEngine.Random.Range(0, SoundsLasers.Length - 1)]), LaserVolume);
		}

		// Grow laser
		float fullDistance = Vector3.Distance(sourcePosition, destinationPosition);
		line.material.DOTiling(new Vector2(fullDistance / LaserTilingDistance, 1), LaserGrowDuration);
		float startTime = Time.time;
		// Each frame moves the beam's end point from source towards destination; the line after
		// the loop snaps it exactly onto the destination.
		while (Time.time - startTime <= LaserGrowDuration)
		{
			float progress = Mathf.Clamp((Time.time - startTime) / LaserGrowDuration, 0, 1);
			line.SetPosition(1, Vector3.Lerp(sourcePosition, destinationPosition, progress));
			yield return null;
		}
		line.SetPosition(1, destinationPosition);

		// Spawn energy
		GameObject energyPrefab = isAttacker
			? (isDefenderHuman ? (isCurrentPlayerAttacker ? defenderEnergyPrefab : attackerEnergyPrefab) : alienEnergyPrefab)
			: (isCurrentPlayerAttacker ? attackerEnergyPrefab : defenderEnergyPrefab);
		// Spawned at 0.3 s and destroyed 1.3 s later at 1.6 s, just as its shrink, started at 1.3
		// s, ends.
		GameObject energyObject = UnityUtils.InstantiateFromPrefab(energyPrefab.gameObject, transform);
		energyObject.GetComponent<RectTransform>().anchoredPosition = destinationPosition;
		energyObject.GetComponent<RectTransform>().Rotate(new Vector3(0, 0, UnityEngine.Random.Range(0, 360f)));
		energyObject.GetComponent<RectTransform>().DOScale(0f, 0f);
		energyObject.GetComponent<RectTransform>().DOScale(1f, LaserGrowDuration);
		Destroy(energyObject, LaserDuration + LaserGrowDuration);

		// Animate laser
		line.material.DOOffset(new Vector2(-4, 0), LaserDuration).SetEase(Ease.Linear);
		yield return new WaitForSeconds(LaserDuration);

		// Fade dot
		if (fadeDestinationDot)
		{
			destinationDot.DOFade(0, 0.1f);
		}

		// Explode and clean up
		GameObject explosionPrefab = GetExplosionPrefab(isAttacker, isCurrentPlayerAttacker);
		SpawnExplosion(explosionPrefab, destinationPosition, doSound);

		if (energyObject != null)
		{
			energyObject.GetComponent<RectTransform>().DOScale(0f, LaserGrowDuration);
		}

		// Shrink laser
		startTime = Time.time;
		while (Time.time - startTime <= LaserGrowDuration)
		{
			float progress = Mathf.Clamp((Time.time - startTime) / LaserGrowDuration, 0, 1);
			if (line != null)
			{
				line.SetPosition(0, Vector3.Lerp(sourcePosition, destinationPosition, progress));
			}
			yield return null;
		}
	}

	/// <summary>
	/// Two loops shoot from the attacker side and two from the defender side, each with its own
	/// sound list; the defender pair uses alien prefab and sounds when the defender is not human.
	/// </summary>
	private void StartGunfireRoutine(float delay)
	{
		doGunfire = true;
		StartCoroutine(GunfireRoutine(true, SoundsGunA, true, delay));
		StartCoroutine(GunfireRoutine(true, SoundsGunB, true, delay));
		StartCoroutine(GunfireRoutine(false, SoundsGunA, isDefenderHuman, delay));
		StartCoroutine(GunfireRoutine(false, SoundsGunC, isDefenderHuman, delay));
	}

	public void StopGunfireRoutine()
	{
		doGunfire = false;
	}

	/// <summary>
	/// onAttacker true means attacker dots shoot at defender dots. Each pass picks a random live
	/// shooter and target, falling back to hero and then city; a burst fires bullets 0.12 s apart,
	/// cycling sounds in order (0, 1, 2, 0 for three sounds), then pauses 0.5 s.
	/// </summary>
	private IEnumerator GunfireRoutine(bool onAttacker, string[] soundsList, bool isHuman, float delay)
	{
		yield return new WaitForSeconds(delay);

		GameObject gunfirePrefab = isHuman ? bulletPrefab : alienBulletPrefab;
		if (!isHuman)
		{
			// Default, since we don't have an alien one yet.
			soundsList = SoundsLaserShots;
		}

		while (doGunfire)
		{
			Image sourceDot = null, targetDot = null;
			if (onAttacker)
			{
				if (currentAttackerDots > 0)
				{
					sourceDot = attackerDots[UnityEngine.Random.Range(0, currentAttackerDots - 1)];
				}
				else if (hasAttackerHero)
				{
					sourceDot = attackerHeroDot;
				}
				if (currentDefenderDots > 0)
				{
					targetDot = defenderDots[UnityEngine.Random.Range(0, currentDefenderDots - 1)];
				}
				else if (hasDefenderHero)
				{
					targetDot = defenderHeroDot;
				}
				else if (hasDefenderCity)
				{
					targetDot = defenderCityImage;
				}
			}
			else
			{
				if (currentDefenderDots > 0)
				{
					sourceDot = defenderDots[UnityEngine.Random.Range(0, currentDefenderDots - 1)];
				}
				else if (hasDefenderHero)
				{
					sourceDot = defenderHeroDot;
				}
				else if (hasDefenderCity)
				{
					sourceDot = defenderCityImage;
				}
				if (currentAttackerDots > 0)
				{
					targetDot = attackerDots[UnityEngine.Random.Range(0, currentAttackerDots - 1)];
				}
				else if (hasAttackerHero)
				{
					targetDot = attackerHeroDot;
				}
			}

			// Quit gracefully
			if (sourceDot == null || targetDot == null)
			{
				doGunfire = false;
				break;
			}

			// Positions are captured once per burst, so every bullet in it follows the same line.
			Vector3 sourcePosition = sourceDot.GetComponent<RectTransform>().anchoredPosition;
			Vector3 destinationPosition = targetDot.GetComponent<RectTransform>().anchoredPosition;
			int gunSoundIndex = 0;
			for (int i = 0; i < UnityEngine.Random.Range(BulletMin, BulletMax); ++i)
			{
				LaunchMissile(gunfirePrefab, sourcePosition, destinationPosition, BulletDuration);
				SpawnMuzzleFlash(sourcePosition, destinationPosition, isHuman);

				SoundManager.instance.PlaySingleCombatSFX(ResourceManager.GetSoundFXResource(soundsList[gunSoundIndex]), BulletVolume);
				gunSoundIndex = (gunSoundIndex + 1) < soundsList.Length ? gunSoundIndex + 1 : 0;

				yield return new WaitForSeconds(BulletDelay);
			}

			yield return new WaitForSeconds(BulletPauseDuration);
		}

		yield return null;
	}

	/// <summary>
	/// No UpRotation here: the flash takes the raw direction angle, so a target straight to the
	/// right gives 0 degrees.
	/// </summary>
	private void SpawnMuzzleFlash(Vector3 sourcePosition, Vector3 destinationPosition, bool isHuman)
	{
		GameObject flash = UnityUtils.InstantiateFromPrefab(isHuman ? muzzleFlashPrefab.gameObject : alienMuzzleFlashPrefab.gameObject, transform);
		flash.GetComponent<RectTransform>().anchoredPosition = sourcePosition;

		// Setup rotation
		Vector3 difference = destinationPosition - sourcePosition;
		float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
		flash.GetComponent<RectTransform>().Rotate(new Vector3(0, 0, rotationZ));

		Destroy(flash, DestroyMuzzleFlashTime);
	}

	/// <summary>
	/// isAttacker names the retreating side. Only live dots and the hero retreat; the live count
	/// drops to 0 so gunfire and later losses treat the side as having no dots. The effect sits at
	/// the hero dot's position and is destroyed after 2 s.
	/// </summary>
	public void RetreatDots(bool isAttacker)
	{
		retreatEffect = UnityUtils.InstantiateFromPrefab(retreatEffectPrefab, transform);
		Destroy(retreatEffect, 2f);

		if (isAttacker)
		{
			for (int i = 0; i < currentAttackerDots; ++i)
			{
				RetreatDot(attackerDots[i], isAttacker);
			}
			if (hasAttackerHero)
			{
				RetreatDot(attackerHeroDot, isAttacker);
			}
			currentAttackerDots = 0;

			retreatEffect.GetComponent<RectTransform>().anchoredPosition = attackerHeroDot.rectTransform.anchoredPosition;
			// Only the attacker's arrow is turned 180 degrees, to point the other way from the
			// defender's.
			retreatEffect.GetComponent<CombatRetreat>().arrowPivot.GetComponent<RectTransform>().Rotate(new Vector3(0, 0, 180));
			RetreatEffectMove(retreatEffect, isAttacker);
		}
		else
		{
			for (int i = 0; i < currentDefenderDots; ++i)
			{
				RetreatDot(defenderDots[i], isAttacker);
			}
			if (hasDefenderHero)
			{
				RetreatDot(defenderHeroDot, isAttacker);
			}
			currentDefenderDots = 0;

			retreatEffect.GetComponent<RectTransform>().anchoredPosition = defenderHeroDot.rectTransform.anchoredPosition;
			RetreatEffectMove(retreatEffect, isAttacker);
		}

		doGunfire = false;
	}

	/// <summary>
	/// Offsets from the dot's current position rather than the cached retreat points, in the same
	/// direction as Awake's: attacker x - 300, y + 400. It mirrors AdvanceDot, with an InCirc ease
	/// and a fade to transparent.
	/// </summary>
	private void RetreatDot(Image dot, bool isAttacker)
	{
		Vector3 retreatDestination = dot.GetComponent<RectTransform>().anchoredPosition;
		retreatDestination.x += isAttacker ? -RetreatMoveX : RetreatMoveX;
		retreatDestination.y += isAttacker ? -RetreatMoveY : RetreatMoveY;

		Sequence mySequence = DOTween.Sequence();
		mySequence.AppendInterval(UnityEngine.Random.Range(0f, RetreatMaxDelay));
		mySequence.Append(dot.GetComponent<RectTransform>().DOAnchorPos(retreatDestination, DotAdvanceTime).SetEase(Ease.InCirc));
		mySequence.Join(dot.DOFade(0, DotAdvanceTime));
		mySequence.Play();
	}

	/// <summary>
	/// Waits 1 s, then moves over DotAdvanceTime (1 s), so the move ends just as the 2 s Destroy
	/// set in RetreatDots removes the effect.
	/// </summary>
	private void RetreatEffectMove(GameObject effect, bool isAttacker)
	{
		Vector3 retreatDestination = effect.GetComponent<RectTransform>().anchoredPosition;
		retreatDestination.x += isAttacker ? -RetreatEffectMoveX : RetreatEffectMoveX;
		retreatDestination.y += isAttacker ? -RetreatEffectMoveY : RetreatEffectMoveY;

		Sequence mySequence = DOTween.Sequence();
		mySequence.AppendInterval(1f);
		mySequence.Append(effect.GetComponent<RectTransform>().DOAnchorPos(retreatDestination, DotAdvanceTime).SetEase(Ease.InQuad));
		mySequence.Play();
	}
}
