/*
 * Runs one Facebook login attempt and routes its result to the four handlers given at
 * construction. An SDK error goes to onError and declined required permissions go to
 * onDeclinedPermissions. Otherwise a logged-in result goes to onLogin and a not-logged-in one to
 * onLoginCancelled. If required permissions are still missing after login, it logs out and starts
 * again with the same handlers. Any handler may be null and is then skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Facebook.Unity;

namespace Scripts.Facebook
{
    public class FacebookAuthCallback
    {
        /// <summary>
        /// Each handler is optional; a null one makes its outcome end without a call.
        /// </summary>
        private Action<string> onError;
        private DeclinedPermissionsDelegate onDeclinedPermissions;
        private FacebookDelegate<ILoginResult> onLogin;
        private FacebookDelegate<ILoginResult> onLoginCancelled;

        public FacebookAuthCallback(Action<string> onError, DeclinedPermissionsDelegate onDeclinedPermissions, FacebookDelegate<ILoginResult> onLogin, FacebookDelegate<ILoginResult> onLoginCancelled)
        {
            this.onError = onError;
            this.onDeclinedPermissions = onDeclinedPermissions;
            this.onLogin = onLogin;
            this.onLoginCancelled = onLoginCancelled;
        }

        /// <summary>
        /// Logs out first so every attempt starts without a current login, then requests
        /// RequiredPermissions. The result arrives in OnFacebookAuthCallback.
        /// </summary>
        public void Start()
        {
            FB.LogOut();
            
            FB.LogInWithReadPermissions(FacebookAuth.RequiredPermissions, OnFacebookAuthCallback);
    	}

        private void OnFacebookAuthCallback(ILoginResult result)
        {
            LogUtils.Log("Facebook Auth Callback received [Initialised=" + FB.IsInitialized + ", LoggedIn=" + FB.IsLoggedIn + ", result=" + result + "]");
                    
            // An error ends handling here, and no other handler runs.
            if (!string.IsNullOrEmpty(result.Error))
            {
                if (onError != null)
                {
                    onError(result.Error);
                }

                return;
            }

            FacebookAuth.LogCurrentPermissions();

            object declinedPermissions;

            // The SDK gives declined permissions as one comma-separated string. A missing key, a
            // non-string value or an empty string skips straight to the missing-permission check.
            if (result.ResultDictionary.TryGetValue("declined_permissions", out declinedPermissions))
            {
                LogUtils.Log("Permissions declined [declined_permissions=" + declinedPermissions + "]");

                string declinedPermissionsString = declinedPermissions as string;

                if (!string.IsNullOrEmpty(declinedPermissionsString))
                {
                    IEnumerable<string> permissions = declinedPermissionsString.Split(',');
                    IEnumerable<string> invalidPermissions = FilterDeclinedPermissions(permissions);

                    // Only declined required permissions stop the flow. For example,
                    // "user_friends,email" filters to [user_friends] and calls
                    // onDeclinedPermissions, while "email" alone filters to an empty list and
                    // continues.
                    if (invalidPermissions.Count() > 0)
                    {
                        if (onDeclinedPermissions != null)
                        {
                            onDeclinedPermissions(result, invalidPermissions);
                        }

                        return;
                    }
                }
            }

            // Missing required permissions restart the whole login. onLogin or onLoginCancelled
            // fires only once every required permission is present or no token permissions can be
            // read.
            if (FacebookAuth.IsMissingPermissions())
            {
                LogUtils.Log("Permissions missing, starting refresh");

                RefreshPermissions();
            }
            else
            {
                if (FB.IsLoggedIn)
                {
                    if (onLogin != null)
                    {
                        onLogin(result);
                    }
                }
                else
                {
                    if (onLoginCancelled != null)
                    {
                        onLoginCancelled(result);
                    }
                }
            }
        }

		/// <summary>
		/// If any declined permission is outside RequiredPermissions, returns a new list of only
		/// the required ones and warns about the rest. If every one is required, returns the input
		/// unchanged.
		/// </summary>
		private IEnumerable<string> FilterDeclinedPermissions(IEnumerable<string> declinedPermissions)
		{
			if (CheckForInvalidPermissions(declinedPermissions))
			{
				List<string> invalidRequiredPermissions = new List<string>();

				foreach (string permission in declinedPermissions)
				{
					if (FacebookAuth.RequiredPermissions.Contains(permission))
					{
						invalidRequiredPermissions.Add(permission);
					}
					else
					{
                        LogUtils.LogWarning("Unexpected declined permission [permission=" + permission + "]");
					}
				}

				return invalidRequiredPermissions;
			}

			return declinedPermissions;
		}

		/// <summary>
		/// Returns true at the first permission not in RequiredPermissions; an empty input returns
		/// false.
		/// </summary>
		private bool CheckForInvalidPermissions(IEnumerable<string> declinedPermissions)
		{
			foreach (string permission in declinedPermissions)
			{
				if (!FacebookAuth.RequiredPermissions.Contains(permission))
				{
					return true;
				}
			}

			return false;
		}

        /// <summary>
        /// Start logs out again itself, and together they begin a new attempt with the same
        /// handlers.
        /// </summary>
        private void RefreshPermissions()
        {
            FB.LogOut();

            Start();
        }
    }
}
