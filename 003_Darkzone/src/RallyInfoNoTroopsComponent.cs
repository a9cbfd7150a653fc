/*
 * Row showing the current player's name and hero thumbnail, not the rally owner's. Its join button
 * sends the stored rally to ComponentPanelOpenRally.GoToAddTroopsPanel.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data;
using UnityEngine;
using UnityEngine.UI;

public class RallyInfoNoTroopsComponent : MonoBehaviour
{
	public Text playerName;
	public Image heroAvatar;
	public Button joinRallyButton;

	private Rally rally;

	private void Start()
	{
		joinRallyButton.onClick.AddListener(OnJoinRallyClick);
	}

	public void Init(Rally rally)
	{
		this.rally = rally;
		
		MeltaTro.Data.Player player = MeltaTro.Data.Player.GetCurrentPlayer();
		playerName.text = player.GetDisplayName();

		MeltaTro.Data.Hero hero = player.GetHero();
		// A player without a hero gets the "none" avatar thumbnail.
		HeroAvatarType avatarType = (HeroAvatarType)(hero == null ? (int)HeroAvatarType.none : (int)hero.GetAvatar());

		heroAvatar.sprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName(avatarType));
	}

	private void OnJoinRallyClick()
	{
		// Uses the rally saved by Init, so Init must run before the button is clicked.
		ComponentPanelOpenRally.GoToAddTroopsPanel(rally);
	}
}
