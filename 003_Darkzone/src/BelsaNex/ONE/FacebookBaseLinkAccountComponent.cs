/*
 * Abstract Facebook version of the account-link row: it adds the Facebook translation keys and
 * fixes the register type to "facebook_id", which Unlink passes to the deregister task.
 * SocialType, IsLinked, Link and the result handlers are still left to concrete subclasses.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Localization.Translate;
using Game.Task;

namespace BelsaNex.ONE
{
	public abstract class FacebookBaseLinkAccountComponent : BaseLinkAccountComponent
	{
		#region Translatable text
		[Translate("Facebook was not initalized - please try again later")]
		public const string FacebookNotInitialized = "facebook_not_initialized";

		[Translate("Your game account is now connected to Facebook!")]
		public const string FacebookConnected = "facebook_connected";

		[Translate("Your game account has now been disconnected from Facebook!")]
		public const string FacebookDisconnected = "facebook_disconnected";

		/// <summary>
		/// The text has one {0} placeholder, so formatting it needs the name of the account that
		/// was found.
		/// </summary>
		[Translate("We found an existing account called {0}, would you like to use the account we found or linked your new one instead?")]
		public const string FacebookExistingAccount = "facebook_existing_account";

		[Translate("Facebook link wasn't successful - please try again.")]
		public const string FacebookFailed = "facebook_failed";

		[Translate("Switch")]
		public const string FacebookPrevious = "facebook_previous";

		[Translate("Link Current")]
		public const string FacebookCurrent = "facebook_current";

		#endregion

		/// <summary>
		/// Protected so concrete Facebook subclasses can keep the third-party code between steps.
		/// </summary>
		protected string thirdPartyCode;

		public override string RegisterTypeText
		{
			get
			{
				return "facebook_id";
			}
		}
	}
}
