/*
 * Wraps the Facebook Unity SDK for login, friend pictures, friend data and app request cleanup.
 * Login initializes the SDK if needed, sets the Graph API version and activates the app, then
 * either reports an existing session or hands the callbacks to FacebookAuthCallback. Friend
 * pictures are requested through FB.API for the first page and through plain web requests for
 * later pages. Each picture is downloaded in its own coroutine into a static cache keyed by user
 * id, which GetUserTexture reads. App request deletion lists the requests and then issues a DELETE
 * call for each one, with every response routed back into the same handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Facebook.MiniJSON;
using Facebook.Unity;
using BelsaNex.ClientUnity.Utils;
using Scripts.Utils;
using UnityEngine;
using Utils;

namespace Scripts.Facebook
{
    public class FacebookUtils
    {
        /// <summary>
        /// Created lazily by the first AddTextureToCache call and never cleared here; a later
        /// download for the same user id overwrites the earlier texture.
        /// </summary>
        private static Dictionary<string, Texture> friendImageCache;

        /// <summary>
        /// Check if the user is logged in and if there is any issue with the token, otherwise start the login process.
        /// </summary>
        /// <param name="onError">Callback if there is a login error</param>
        /// <param name="onDeclinedPermissions">Callback for the declined permissions</param>
        /// <param name="onLogin">Callback if the login was successful</param>
        /// <param name="onLoginCancelled">Callaback when user cancels login process</param>
        public static void Login(
            Action<string> onError,
            DeclinedPermissionsDelegate onDeclinedPermissions,
            FacebookDelegate<ILoginResult> onLogin,
            FacebookDelegate<ILoginResult> onLoginCancelled
        )
        {
            // Both branches converge on OnFacebookInitComplete, directly when the SDK is already
            // initialized or from FB.Init's completion callback otherwise.
            if (FB.IsInitialized)
            {
                OnFacebookInitComplete(onError, onDeclinedPermissions, onLogin, onLoginCancelled);
            }
            else
            {
                LogUtils.Log("Starting FB.Init()");

                FB.Init(delegate { OnFacebookInitComplete(onError, onDeclinedPermissions, onLogin, onLoginCancelled); });
            }
        }

        private static void OnFacebookInitComplete(
            Action<string> onError,
            DeclinedPermissionsDelegate onDeclinedPermissions,
            FacebookDelegate<ILoginResult> onLogin,
            FacebookDelegate<ILoginResult> onLoginCancelled
        )
        {
            // The Graph API version is set before ActivateApp and before any login or FB.API call,
            // so later requests use it.
            FB.GraphApiVersion = GameBuildInfo.facebookGraphVersion;

            FB.ActivateApp();
            LogUtils.Log("Facebook Init Complete [" + FB.GraphApiVersion + "]");
            TryLogin(onError, onDeclinedPermissions, onLogin, onLoginCancelled);
        }

        private static void TryLogin(Action<string> onError, DeclinedPermissionsDelegate onDeclinedPermissions,
            FacebookDelegate<ILoginResult> onLogin,
            FacebookDelegate<ILoginResult> onLoginCancelled)
        {
            // Three cases: no session starts a login; a session with a missing token or empty user
            // id also starts a fresh login; a session with a valid token skips login.
            if (!FB.IsLoggedIn)
            {
                // Not logged in, log in anyway
                DoLogin(onError, onDeclinedPermissions, onLogin, onLoginCancelled);
            }
            else if (AccessToken.CurrentAccessToken == null || string.IsNullOrEmpty(AccessToken.CurrentAccessToken.UserId))
            {
                // Odd. server shows that facebook permission is still valid, but the token issue is wrong.
                LogUtils.LogWarning("Issue detected, retrying login");

                DoLogin(onError, onDeclinedPermissions, onLogin, onLoginCancelled);
            }
            else
            {
                LogUtils.Log("Already logged in");
                // The success callback receives null here instead of a login result, so onLogin
                // handlers must accept null.
                onLogin(null);
            }
        }

        /// <summary>
        /// Start the login process
        /// </summary>
        /// <param name="onError">Callback if there is a login error</param>
        /// <param name="onDeclinedPermissions">Callback for the declined permissions</param>
        /// <param name="onLogin">Callback if the login was successful</param>
        /// <param name="onLoginCancelled">Callaback when user cancels login process</param>
        private static void DoLogin(
            Action<string> onError,
            DeclinedPermissionsDelegate onDeclinedPermissions,
            FacebookDelegate<ILoginResult> onLogin,
            FacebookDelegate<ILoginResult> onLoginCancelled
        )
        {
            LogUtils.Log("Starting Facebook Login");

            // Start auth process
            FacebookAuthCallback callback = new FacebookAuthCallback(onError, onDeclinedPermissions, onLogin, onLoginCancelled);
            // The callbacks are passed on to FacebookAuthCallback, and this class keeps no
            // reference to it after calling Start.
            callback.Start();
        }

        public static Texture GetUserTexture(string userId)
        {
            // Returns null both before any image has been cached and for user ids that are not in
            // the cache, since TryGetValue leaves texture at null.
            if (friendImageCache == null)
            {
                return null;
            }

            Texture texture = null;
            friendImageCache.TryGetValue(userId, out texture);
            return texture;
        }

        private static void AddTextureToCache(string userId, Texture texture)
        {
            if (friendImageCache == null)
            {
                friendImageCache = new Dictionary<string, Texture>();
            }
            friendImageCache[userId] = texture;
        }

        /// <summary>
        /// Request the friends.
        /// </summary>
        /// <param name="friendPictureHandler">Handles the user information</param>
        public static void RetrieveFriendImages(Action<string, Texture2D> friendPictureHandler)
        {
            // The query is appended directly to "/me/friends", asking for only the picture field
            // with up to 100 friends per page; later pages are followed through paging.next.
            RetrieveFriends("?fields=picture&limit=100",
                result => { ReadPictures(result, friendPictureHandler); });
        }

        /// <summary>
        /// Handles the friend image response callback.
        /// And calls to handle each page of the response.
        /// </summary>
        /// <param name="result">Result.</param>
        public static void ReadPictures(IGraphResult result, Action<string, Texture2D> friendPictureHandler)
        {
            if (result.Error == null)
            {
                // JsonUtility maps the raw Graph response onto FriendsPictureResult, so the field
                // names of that type must match the JSON keys "data" and "paging".
                var response = JsonUtility.FromJson<FriendsPictureResult>(result.RawResult);
                HandlePictures(response.data, friendPictureHandler);

                var nextUrl = response.paging.next;
                if (!string.IsNullOrEmpty(nextUrl))
                {
                    // Only the first page comes through FB.API; the remaining pages are fetched in
                    // one coroutine that follows each page's next link.
                    Coroutiner.Start(DownloadAdditionalPicturesPages(nextUrl, friendPictureHandler));
                }
            }
            else
            {
                LogUtils.Log("Something went wrong [error=" + result.Error + "]");
            }
        }

        /// <summary>
        /// Handles the friend picture response.
        /// </summary>
        /// <param name="pictures">Pictures.</param>
        private static void HandlePictures(FBFriendPicture[] pictures, Action<string, Texture2D> friendPictureHandler)
        {
            // A null data array is logged and skipped, and the caller still goes on to read
            // paging.
            if (pictures == null)
            {
                LogUtils.LogError("Retrieved pictures is null");
                return;
            }

            LogUtils.Log("HandlePictures [pictures=" + pictures.Length + "]");
            foreach (var pictureData in pictures)
            {
                var userId = pictureData.id;
                var pictureUrl = pictureData.picture.data.url;
                // Entries without an id or URL are logged and not downloaded. Each valid entry
                // gets its own coroutine, so downloads overlap and the handler may be called in
                // any order.
                if (!string.IsNullOrEmpty(userId) && !string.IsNullOrEmpty(pictureUrl))
                {
                    Coroutiner.Start(DownloadImage(userId, pictureUrl, friendPictureHandler));
                }
                else
                {
                    LogUtils.Log("Missing data [pictureData=" + pictureData + "]");
                }
            }
        }

        private static IEnumerator DownloadImage(string userId, string imageUrl, Action<string, Texture2D> friendPictureHandler)
        {
            // The using block disposes the request after the coroutine resumes and finishes
            // handling the response.
            using (var www = UnityEngine.Networking.UnityWebRequestTexture.GetTexture(imageUrl))
            {
                yield return www.SendWebRequest();
                if (www.isNetworkError || www.isHttpError)
                {
                    LogUtils.LogError(www.error);
                }
                else
                {
                    UnityEngine.Networking.DownloadHandlerTexture texHandler = (UnityEngine.Networking.DownloadHandlerTexture)www.downloadHandler;
                    Texture2D texture = texHandler.texture;
                    if (texture != null)
                    {
                        // The cache is filled before the handler runs, so the handler can already
                        // read the texture through GetUserTexture.
                        AddTextureToCache(userId, texture);
                        friendPictureHandler(userId, texture);
                    }
                    else
                    {
                        LogUtils.LogError("Not texture for user [userId=" + userId + ", imageUrl=" + imageUrl + "]");
                    }
                }
            }
        }

        private static IEnumerator DownloadAdditionalPicturesPages(string nextUrl, Action<string, Texture2D> friendPictureHandler)
        {
            // Each successful page supplies the next URL from its paging.next, and a network or
            // HTTP error sets the URL to null, so the loop ends on the last page or the first
            // failure.
            while (!string.IsNullOrEmpty(nextUrl))
            {
                using (var www = UnityEngine.Networking.UnityWebRequest.Get(nextUrl))
                {
                    yield return www.SendWebRequest();
                    if (www.isNetworkError || www.isHttpError)
                    {
                        Debug.Log(www.error);
                        nextUrl = null;
                    }
                    else
                    {
                        string jsonResponse = www.downloadHandler.text;
                        var response = JsonUtility.FromJson < FriendsPictureResult > (jsonResponse);
                        HandlePictures(response.data, friendPictureHandler);
                        nextUrl = response.paging.next;
                    }
                }
            }
        }

        /// <summary>
        /// Request the friends.
        /// </summary>
        /// <param name="extraQueryParams">add extra query params - uses for pagination or when requesting extra data attributes</param>
        /// <param name="callback">Callback function when new friend data is received</param>
        private static void RetrieveFriends(string extraQueryParams, FacebookDelegate<IGraphResult> callback)
        {
            // A null or empty parameter string requests the bare "/me/friends" endpoint.
            if (!string.IsNullOrEmpty(extraQueryParams))
            {
                LogUtils.Log("Retrieve Friends [extraQueryParams=" + extraQueryParams + "]");
                FB.API("/me/friends" + extraQueryParams, HttpMethod.GET, callback);
            }
            else
            {
                LogUtils.Log("Retrieve Friends");
                FB.API("/me/friends", HttpMethod.GET, callback);
            }
        }

        /// <summary>
        /// Handles the friend data response callback.
        /// And calls to handle each page of the response.
        /// </summary>
        /// <param name="result">Result.</param>
        public static void ReadFriends(IGraphResult result, Action<IGraphResult, Dictionary<string, object>> friendDataHandler)
        {
            if (result.Error == null)
            {
                // MiniJSON turns the raw response into nested dictionaries and lists. Each entry
                // of the "data" list is passed to the handler together with the whole result, and
                // a response without "data" produces no calls and no log.
                var responseData = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
                object dataList;
                if (responseData.TryGetValue("data", out dataList))
                {
                    List<object> resultDataList = (List<object>)dataList;
                    LogUtils.Log("Friends Response [Count=" + resultDataList.Count + "]");

                    for (int i = 0; i < resultDataList.Count; ++i)
                    {
                        var friendData = resultDataList[i] as Dictionary<string, object>;
                        friendDataHandler(result, friendData);
                    }
                }
            }
            else
            {
                LogUtils.Log("Something went wrong [error=" + result.Error + "]");
            }
        }

        /// <summary>
        /// Request deletion of all current app requests visible to the app.
        /// </summary>
        public static void DeleteAppRequests()
        {
            // The method group resolves to the private overload taking IGraphResult, which matches
            // the FacebookDelegate the listing call expects.
            RetrieveAppRequests(DeleteAppRequests);
        }

        /// <summary>
        /// Request the app requests.
        /// </summary>
        /// <param name="callback">Callback for the response</param>
        private static void RetrieveAppRequests(FacebookDelegate<IGraphResult> callback)
        {
            LogUtils.Log("RetrieveAppRequests Requests");
            FB.API("/me/apprequests", HttpMethod.GET, callback);
        }

        /// <summary>
        /// Handles the app request callback.
        /// Deletes all the found app requests.
        /// </summary>
        /// <param name="result">Result.</param>
        private static void DeleteAppRequests(IGraphResult result)
        {
            LogUtils.Log("DeleteAppRequests callback");
            if (result.Error == null)
            {
                var responseData = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
                object dataList;
                if (responseData.TryGetValue("data", out dataList))
                {
                    var resultDataList = (List<object>)dataList;
                    for (int i = 0; i < resultDataList.Count; ++i)
                    {
                        var requestData = resultDataList[i] as Dictionary<string, object>;
                        // The request id is read by indexer, so every entry is expected to carry
                        // an "id" string.
                        var id = requestData["id"] as string;

                        object application;
                        if (requestData.TryGetValue("application", out application))
                        {
                            Dictionary<string, object> applicationDict = (Dictionary<string, object>)application;
                        }

                        object from;
                        if (requestData.TryGetValue("from", out from))
                        {
                            Dictionary<string, object> fromDict = (Dictionary<string, object>)from;
                        }

                        object to;
                        if (requestData.TryGetValue("to", out to))
                        {
                            Dictionary<string, object> toDict = (Dictionary<string, object>)to;
                        }

                        // Each request is deleted with its own DELETE call, and that call's
                        // response is routed back into this same method, so it is parsed like a
                        // listing response.
                        FB.API("/" + id, HttpMethod.DELETE, DeleteAppRequests);
                    }
                }
                else
                {
                    LogUtils.LogWarning("No data.");
                }
            }
            else
            {
                LogUtils.LogError("Something went wrong. " + result.Error);
            }
        }

        public static string DictionaryLog(Dictionary<string, object> dictionary)
        {
            // Writes one "key=value" line per entry in the dictionary's enumeration order, using
            // each value's string form.
            StringBuilder builder = new StringBuilder();
            foreach (var entry in dictionary)
            {
                builder.AppendLine(entry.Key + "=" + entry.Value);
            }
            return builder.ToString();
        }
    }
}
