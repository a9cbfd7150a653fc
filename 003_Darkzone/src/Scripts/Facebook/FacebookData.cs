/*
 * Plain serializable structs whose lowercase field names mirror a paged JSON response of friends'
 * pictures. FriendsPictureResult holds an array of friends, each with an id and picture data. It
 * also holds paging cursors and next/previous links.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;

namespace Scripts.Facebook
{
    [Serializable]
    public struct FBFriendPicture
    {
        public FBPictureData picture;
        public string id;
    }
    
    [Serializable]
    public struct FBPictureData
    {
        public FBImage data;
    }

    [Serializable]
    public struct Cursors
    {
        public string before;
        public string after;
    }

    [Serializable]
    public struct Paging
    {
        public Cursors cursors;
        public string next;
        public string previous;
    }
    
    [Serializable]
    internal struct FriendsPictureResult
    {
        public FBFriendPicture[] data;
        public Paging paging;
    }

    /// <summary>
    /// Callback that receives the login result and the permissions the player declined.
    /// </summary>
    public delegate void DeclinedPermissionsDelegate(ILoginResult result, IEnumerable<string> declinedPermissions);
}
