/*
 * Holds the fixed colours used to tint owner text, alliance text, health bars, cities, outposts
 * and dropships by relation (enemy, NAP, friendly), plus three hue values and lazily cached shader
 * property IDs for "_Color" and "_HueShift". The colours are created with the three-argument Color
 * constructor, so each one has alpha 1.
 */
using UnityEngine;

public static class ColorUtils
{
	//OwnerText colors
	public static readonly Color ownerTextEnemyColor = new Color(1f, 1f, 1f);
	/// <summary>
	/// NAP owner text uses the same white as enemy owner text, so only friendly owner text stands
	/// out by colour.
	/// </summary>
	public static readonly Color ownerTextNAPColor = new Color(1f, 1f, 1f);
	public static readonly Color ownerTextFriendlyColor = new Color(0.6f, 0.84f, 1f);

	//AllianceText colors
	public static readonly Color allianceTextEnemyColor =  new Color(1f, 0.3f, 0.18f);
	public static readonly Color allianceTextNAPColor = new Color(0.99f, 0.89f, 0.33f);
	public static readonly Color allianceTextFriendlyColor = new Color(0.3f, 0.85f, 0.99f);

	//HealthBar Background colors
	public static readonly Color healthBGEnemyColor = new Color(1f, 0.43f, 0.06f);
	public static readonly Color healthBGNAPColor = new Color(1f, 0.89f, 0.4f);
	public static readonly Color healthBGFriendlyColor = new Color(0.44f, 0.79f, 1f);

	//HealthBar colors
	public static readonly Color healthBarEnemyColor = new Color(1f, 0.7f, 0.38f);
	public static readonly Color healthBarNAPColor = new Color(0.99f, 0.93f, 0.63f);
	public static readonly Color healthBarFriendlyColor = new Color(0.56f, 0.82f, 1f);

	//City Border colors
	public static readonly Color cityBorderEnemyColor =  new Color(1f, 0.58f, 0.24f);
	public static readonly Color cityBorderNAPColor = new Color(1f, 0.94f, 0.61f);
	public static readonly Color cityBorderFriendlyColor = new Color(0.6f, 0.85f, 1f);

	//City Ring colors
	public static readonly Color cityRingEnemyColor = new Color(1f, 0.58f, 0.23f);
	/// <summary>
	/// City ring and outpost ring share identical enemy (1, 0.58, 0.23) and NAP (1, 0.82, 0.23)
	/// values; only their friendly blues differ.
	/// </summary>
	public static readonly Color cityRingNAPColor = new Color(1f, 0.82f, 0.23f);
	public static readonly Color cityRingFriendlyColor = new Color(0.68f, 0.85f, 1f);

	//City Center colors
	public static readonly Color cityCenterEnemyColor = new Color(0.63f, 0.2f, 0.05f);
	public static readonly Color cityCenterNAPColor = new Color(0.6f, 0.47f, 0.08f);
	public static readonly Color cityCenterFriendlyColor = new Color(0.18f, 0.32f, 0.45f);

	//City Outline colors
	public static readonly Color cityOutlineEnemyColor = new Color(1f, 0.66f, 0.44f);
	public static readonly Color cityOutlineNAPColor = new Color(1f, 0.91f, 0.73f);
	public static readonly Color cityOutlineFriendlyColor = new Color(1f, 1f, 1f);

	//Outpost Ring colors
	public static readonly Color outpostRingEnemyColor = new Color(1f, 0.58f, 0.23f);
	public static readonly Color outpostRingNAPColor = new Color(1f, 0.82f, 0.23f);
	public static readonly Color outpostRingFriendlyColor = new Color(0.51f, 0.84f, 1f);

	//Dropship Frame colors
	public static readonly Color dropshipFrameEnemyColor = new Color(1f, 0.31f, 0f);
	public static readonly Color dropshipFrameNAPColor = new Color(1f, 0.84f, 0.13f);
	public static readonly Color dropshipFrameFriendlyColor = new Color(0.32f, 0.75f, 1f);

	//Dropship Inner colors
	public static readonly Color dropshipInnerEnemyColor = new Color(1f, 0.34f, 0.03f);
	public static readonly Color dropshipInnerNAPColor = new Color(1f, 0.92f, 0.29f);
	public static readonly Color dropshipInnerFriendlyColor = new Color(0.28f, 0.9f, 1f);

	//Dropship Outer colors
	public static readonly Color dropshipOuterEnemyColor = new Color(1f, 0.45f, 0.02f);
	public static readonly Color dropshipOuterNAPColor = new Color(1f, 0.98f, 0.58f);
	public static readonly Color dropshipOuterFriendlyColor = new Color(0.6f, 0.93f, 1f);

	/// <summary>
	/// Unlike the readonly colours, these hue values are plain static fields, so any code can
	/// change them at runtime and every later reader sees the new value.
	/// </summary>
	public static float enemyHue = 160f;
	public static float friendlyHue = 0f;
	public static float napHue = 128f;

	/// <summary>
	/// The first call resolves the "_Color" name to an ID through Shader.PropertyToID and caches
	/// it; every later call returns the cached ID without another lookup.
	/// </summary>
	public static int GetShaderColorId()
	{
		if (shaderColorId < 0) {
			shaderColorId = Shader.PropertyToID("_Color");
		}
		return shaderColorId;
	}

	/// <summary>
	/// Works the same way as GetShaderColorId, but for "_HueShift".
	/// </summary>
	public static int GetShaderHueShiftId()
	{
		if (shaderHueShiftId < 0) {
			shaderHueShiftId = Shader.PropertyToID("_HueShift");
		}
		return shaderHueShiftId;
	}

	/// <summary>
	/// -1 marks an ID that has not been looked up yet; the getters only perform a lookup while the
	/// cached value is negative.
	/// </summary>
	private static int shaderColorId = -1;
	private static int shaderHueShiftId = -1;
}
