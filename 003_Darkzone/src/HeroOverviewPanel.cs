/*
 * Shows the hero's rank, name, level and portrait in the panel header, along with a state icon and
 * the edit button's style. Init fills the text and image from the stored hero, or from the hero
 * captured by an enemy when none is stored. It then styles the edit button and marks a dead or
 * captured hero with an overlay icon and a dimmed, desaturated portrait.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using MeltaTro.Scene;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Utils;

public class HeroOverviewPanel : MonoBehaviour
{
	public Text heroRank;
	public Text heroName;
	public Text heroLevel;
	
	public Button heroEditButton;
	public Image heroEditButtonIcon;
	public Image heroEditButtonBackground;

	public Image heroPortrait;
	public Image heroStateIcon;

	private Hero theHero;

    /// <summary>
    /// Tint applied to the portrait material when the hero is dead or captured.
    /// </summary>
    private static Color HeroImageUnavailableColour = new Color(0.41f, 0.49f, 0.74f);

    #region Unity Interface

    public void Awake()
    {
        // The portrait gets its own material copy, so the colour and saturation changes below
        // alter only this image and not the shared material asset.
        Material original = heroPortrait.material;
        heroPortrait.material = Instantiate(original);
    }

    #endregion

    #region Hero Panel Methods

    public void Init(Hero hero)
	{
		theHero = hero;

		PopulateHeroName();
		PopulateHeroLevel();
		DisplayHeroImage();

		HandleEditButtonStyling();
		CheckHeroState();
	}
	
	private void HandleEditButtonStyling()
	{
		// The edit button is green only for a stored hero that is neither captured nor dead.
		bool validHero = theHero != null && !theHero.IsCapturedOrDead();

		var buttonType = validHero ? ButtonType.Green : ButtonType.Grey;

		ButtonUtils.ChangeButtonType(buttonType,heroEditButton);
		heroEditButtonBackground.sprite = ButtonUtils.GetSprite(buttonType);
		heroEditButtonIcon.color = validHero ? Color.white : TextUtils.inactiveColor;
	}

	private void CheckHeroState()
	{
		var player = Player.GetCurrentPlayer();

		if (!player.IsHeroAlive())
		{
			heroStateIcon.gameObject.SetActive(true);
			heroStateIcon.sprite = ResourceManager.GetHeroOverlaySpriteResource("hero_status_dead");

			SetHeroImageStatus(false);
		}
		else if (theHero == null)
		{
			heroStateIcon.gameObject.SetActive(true);
			heroStateIcon.sprite = ResourceManager.GetHeroOverlaySpriteResource("hero_status_captured");

			SetHeroImageStatus(false);
		}
		else
		{
			heroStateIcon.gameObject.SetActive(false);
			SetHeroImageStatus(true);
		}
	}

	private void DisplayHeroImage()
	{	
		var heroModel = theHero ?? Player.GetCurrentPlayer().GetHeroCapturedByEnemy();
		
		if (heroModel != null)
		{
			var type = heroModel.GetAvatar();
			heroPortrait.sprite = ResourceManager.GetHeroLargeSpriteResource(EnumUtils.GetHeroLargeAvatarSpriteName(type));
		}
	}

	private void SetHeroImageStatus(bool enabled)
    {
		// Sets the _Color and _Sat properties on the material copy made in Awake. A saturation of
		// 0 together with the unavailable tint marks the hero as unusable.
		if(enabled)
        {
			Material heroImageMaterial = heroPortrait.material;
			heroImageMaterial.SetColor("_Color", Color.white);
			heroImageMaterial.SetFloat("_Sat", 1f);
        }
        else
        {
			Material heroImageMaterial = heroPortrait.material;
			heroImageMaterial.SetColor("_Color", HeroImageUnavailableColour);
			heroImageMaterial.SetFloat("_Sat", 0f);
		}
    }

	private void PopulateHeroName()
	{
		var heroModel = theHero ?? Player.GetCurrentPlayer().GetHeroCapturedByEnemy();
		
		if (heroModel == null || heroName == null)
		{
			return;
		}

		int level = heroModel.Level;
		// The rank text is derived from the hero's level.
		HeroRankType rank = EnumUtils.GetHeroRankPrefixFromLevel(level);
		string rankstring = GameScene.GetHeroRank(rank);
		heroRank.text = rankstring;

		heroName.text = heroModel.GetName();
	}

	private void PopulateHeroLevel()
	{
		var heroModel = theHero ?? Player.GetCurrentPlayer().GetHeroCapturedByEnemy();
		
		if (heroModel == null)
		{
			return;
		}

		heroLevel.text = heroModel.GetLevel().ToString();
	}

	#endregion
}
