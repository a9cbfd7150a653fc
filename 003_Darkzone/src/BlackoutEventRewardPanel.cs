using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;

using BelsaNex.ClientUnity.Core;
using MeltaTro.Scene;

/// <summary>
/// Shows the alliance rank and currency reward from the region shutdown event and lets the player
/// view the region they move to.
/// </summary>
public class BlackoutEventRewardPanel : WindowPanel
{
	public Text     rankLabel;
	public Image    rankIcon;
	public Text     rewardValue;
	public Image    rewardCurrencyIcon;
	public Button   viewRegionButton;
	public Text     viewRegionLabel;
	public GameObject viewRegionSpinner;

	private long relocateRealmUid;
	private ViewRegionAction regionAction;
	
	void Start()
	{
		viewRegionButton.onClick.AddListener(OnVisitRegionClick);
	}

	public void CheckBlackoutEventReward( long relocateRealmUid )
	{
		if ( Validate() ) {
			Display( relocateRealmUid );
		}
	}

	/// <summary>
	/// Displays only when a news event happened after the player's last session ended, a reward
	/// exists and the alliance rank lies in 1 to 100.
	/// </summary>
	private bool Validate()
	{
		Player player = Player.GetCurrentPlayer();

		Reward lastReward = player.LastAdminReward;

		// Did the player participate in the closure admin
		bool participated = false;
		if ( player.News != null && player.News.Count > 0 ) {
			// They're allowed to have more than one additional news events, we only care if there's a closure event
				for ( int i = 0; i < player.News.Count; ++i ) {
				News news = player.News[ i ];

				// Any single news entry with a positive time later than the last session end is
				// enough.
				if ( news.EventTime > 0 && player._last_session_end_ts < news.EventTime ) {
					participated = true;
					break;
				}
			}

			// Player missed merge news events
			if ( !participated ) {
				return false;
			}
		} else {
			// They didn't receive any news events, so they must not have mixed in the closure event
			return false;
		}

		// No reward to display
		if ( lastReward == null ) {
			return false;
		}

		// Player is not present on blackout top alliance list
		int allianceRank = player.ShutdownAllianceRank;
		if ( allianceRank > 100 || allianceRank <= 0 ) {
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Only the first currency of the reward is shown; with none, the reward text and icon keep
	/// their previous content.
	/// </summary>
	private void Init()
	{
		Player player = Player.GetCurrentPlayer();
		Reward lastReward = player.LastAdminReward;

		// Reward star
		if ( lastReward.GetCurrencies() != null && lastReward.GetCurrencies().Count > 0 )
		{
			Currency currency = lastReward.GetCurrencies()[ 0 ];
			rewardValue.text = CostUtils.LargeValueFormat( currency.Quantity );

			rewardCurrencyIcon.sprite = ResourceManager.GetCurrencySpriteResource( EnumUtils.GetCurrencyType( currency.Subtype ) );
		}

		// Rank value and color
		int allianceRank = player.ShutdownAllianceRank;
		// Ranks outside every band stay white, though Validate already limits them to 1 to 100.
		UnityEngine.Color rankColor = UnityEngine.Color.white;

		// Rank 1
		if ( allianceRank == 1 ) {
			rankColor = TextUtils.Rank1Color;
		}
		// Ranks 2 - 10
		else if ( allianceRank >= 2 && allianceRank <= 10 ) {
			rankColor = TextUtils.Rank210Color;
		}
		// Ranks 11 - 25
		else if ( allianceRank >= 11 && allianceRank <= 25 ) {
			rankColor = TextUtils.Rank1125Color;
		}
		// Ranks 26 - 50
		else if ( allianceRank >= 26 && allianceRank <= 50 ) {
			rankColor = TextUtils.Rank2650Color;
		}
		// Ranks 51 - 100
		else if ( allianceRank >= 51 && allianceRank <= 100 ) {
			rankColor = TextUtils.Rank51100Color;
		}

		rankIcon.color = rankColor;
		rankLabel.text = allianceRank.ToString();
		rankLabel.color = rankColor;
	}

	/// <summary>
	/// The target realm is stored first so a later button click uses it even when the panel is
	/// shown after a queued wait.
	/// </summary>
	private void Display( long relocateRealmUid )
	{
		this.relocateRealmUid = relocateRealmUid;

		// Queue up the closure admin after current stuff and art
		if ( ActivityManager.HasActivity() ) {
			ActivityManager activityManager = ActivityManager.GetActivityManager();
			activityManager.LastActivityEnded += OnActivityEnded;
		} else {
			ShowPanel();
		}
	}

	/// <summary>
	/// Same queueing rule as RegionClosurePanel: show only once no activity remains, then
	/// unsubscribe.
	/// </summary>
	private void OnActivityEnded( IActivity source )
	{
		if ( ActivityManager.HasActivity() ) {
			return;
		}

		ShowPanel();

		ActivityManager activityManager = ActivityManager.GetActivityManager();
		activityManager.LastActivityEnded -= OnActivityEnded;
	}

	private void ShowPanel()
	{
		Init();
		ActivityManager.Show( this, PanelType.Window, true );
	}

	/// <summary>
	/// The button greys out with a spinner until the region view finishes, instantly or through
	/// RegionCompleted.
	/// </summary>
	public void OnVisitRegionClick()
	{
		// Optimistic render and use existing system
		ToggleViewNewRegionButtonStyle( false );

		// Show region
		regionAction = new ViewRegionAction( relocateRealmUid );

		bool instant = regionAction.ShowRegion();

		if ( instant ) {
			OnRegionCompleted();
		} else {
			// Wait for the view to occur before transfer
			regionAction.RegionCompleted += OnRegionCompleted;
		}
	}

	private void OnRegionCompleted()
	{
		regionAction.RegionCompleted -= OnRegionCompleted;

		ToggleViewNewRegionButtonStyle( true );
		ActivityManager.Close( true );
	}

	private void ToggleViewNewRegionButtonStyle( bool active )
	{
		ButtonType type = active ? ButtonType.GreenLight : ButtonType.GreyMediumAction;

		ButtonUtils.ChangeButtonType( type, viewRegionButton );
		viewRegionLabel.color = active ? UnityEngine.Color.white : TextUtils.inactiveColor;

		viewRegionSpinner.SetActive( !active );
	}

	public void OnCloseClick()
	{
		ActivityManager.Close( false );
	}

	public override bool BlockInput()
	{
		return true;
	}
}
