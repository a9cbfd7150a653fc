using BelsaNex.ONE;
using UnityEngine;
using Social = UnityEngine.Social;
using Game.Task;
using Game;
using GooglePlayGames;
using MeltaTro.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;

public abstract class GooglePlayBaseLinkAccountComponent : BaseLinkAccountComponent
{
	[Translate("Google Sign-In")]
	public const string googleSignIn = "google_signin";
	[Translate("Google Sign-In is not available on this platform.")]
	public const string googleSignInNotAvailableOnPlatform = "google_signin_not_available";
	[Translate("Google Sign-In failed. Please try again.")]
	public const string googleSignInFailed = "google_signin_failed";
	[Translate("Your game account is now connected to Google Play!")]
	public const string googleSignInConnected = "google_signin_connected";
	[Translate("Your game account has now been disconnected from Google Play!")]
	public const string googleSignInDisconnected = "google_signin_disconnected";
	[Translate("We found an existing account called {0}, would you like to use the account we found or linked your new one instead?")]
	public const string googleSignInExistingAccount = "google_signin_existing_account";
	[Translate("Switch")]
	public const string googleSignInPrevious= "google_signin_previous";
	[Translate("Link Current")]
	public const string googleSignInCurrent= "google_signin_current";
    public override string RegisterTypeText
    {
		 get { return "googleplay_id"; }
    }

	protected GooglePlayBaseLinkAccountComponent() : base()
	{
	}
}
