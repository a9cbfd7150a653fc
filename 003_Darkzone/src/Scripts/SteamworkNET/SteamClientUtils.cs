/*
 * Loads Steam user avatars as Unity textures, keyed by the SteamID text, and serves repeat
 * requests from a static cache. A request checks the cache first, then asks Steam for the large
 * avatar handle. A ready handle is read as RGBA bytes, put into a texture, flipped vertically,
 * cached and passed to the caller. When Steam reports the image is still loading, the request is
 * queued as an EncapsulatedAvatarCallback and an AvatarImageLoaded_t listener is registered. When
 * that event fires, the first queued request with a matching ID is finished through the same load
 * path and removed, and OnDestroy unregisters the listener.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Core;
using Steamworks;
using UnityEngine;
using Object = UnityEngine.Object;
using Action = System.Action;

namespace Scripts.SteamworkNET
{
    public class SteamClientUtils
    {
        /// <summary>
        /// Cache of flipped avatar textures keyed by the SteamID text exactly as the caller passed
        /// it; it is created on the first request and nothing here clears it.
        /// </summary>
        private static Dictionary<string, Texture2D> avatarCache;

        private static Callback<AvatarImageLoaded_t> imageCallback;
        /// <summary>
        /// Requests waiting for Steam to finish loading an avatar; an entry is removed once its
        /// matching load event has been handled.
        /// </summary>
        private static List<EncapsulatedAvatarCallback> callbacks;


        /// <summary>
        /// Parses decimal text into a 64-bit SteamID; UInt64.Parse throws on non-numeric or
        /// out-of-range text.
        /// </summary>
        public static CSteamID GetSteamIDObject(string steamIdText)
        {
            CSteamID steamIDObject = new CSteamID(UInt64.Parse(steamIdText));
            return steamIDObject;
        }

        public static void LoadAndSetAvatarImage(string steamIdText, Action<Texture> OnAvatarLoadedCallback)
        {
            // An empty ID still invokes the callback with null, so the caller gets an answer
            // instead of waiting.
            if (String.IsNullOrEmpty(steamIdText))
            {
                LogUtils.LogError("steamIdText is missing");
                OnAvatarLoadedCallback(null);
                return;
            }

            if (avatarCache == null)
                avatarCache = new Dictionary<string, Texture2D>();
            
            Texture2D cachedTexture;
            if (avatarCache.TryGetValue(steamIdText, out cachedTexture))
            {
                LogUtils.Log("Retrieved Steam Avatar texture from cache");
                OnAvatarLoadedCallback(cachedTexture);
                return;
            }
            
            CSteamID steamId = GetSteamIDObject(steamIdText);
            // Steam returns -1 while the avatar is still being fetched, 0 when there is no avatar,
            // and otherwise a handle to image data.
            int imageHandle = SteamFriends.GetLargeFriendAvatar(steamId);

            if (imageHandle == -1)
            {
                // image data is not ready, lets try again after it loads.
                if(callbacks == null)
                    callbacks = new List<EncapsulatedAvatarCallback>();
                imageCallback = Callback<AvatarImageLoaded_t>.Create(ImageLoadedCallback);
                // The request keeps the text form as the cache key and the parsed ID to match
                // against the load event.
                callbacks.Add(new EncapsulatedAvatarCallback(steamIdText, steamId, OnAvatarLoadedCallback));
                return;
            }

            if (imageHandle == 0)
            {
                // current user has no image data? or steam friendslist has not been loaded, so it cant even fetch the data.
                OnAvatarLoadedCallback(null);
                return;
            }

            uint imageWidth = 0;
            uint imageHeight = 0;
            SteamUtils.GetImageSize(imageHandle, out imageWidth, out imageHeight);
            LoadAndSetAvatarImage(steamIdText, imageHandle, (int)imageWidth, (int)imageHeight, OnAvatarLoadedCallback);
        }

        private static void LoadAndSetAvatarImage(string steamIdText, int imageHandle, int width, int height, Action<Texture> OnAvatarLoaded)
        {
            int pixelCount = 4 * width * height * 2;
            
            byte[] rawData = new byte[pixelCount];
            SteamUtils.GetImageRGBA(imageHandle, rawData, pixelCount);
            
            Texture2D texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
            // LoadRawTextureData fills the RGBA32 texture from the byte buffer, and Apply commits
            // it before the flip reads the pixels.
            texture.LoadRawTextureData(rawData);
            texture.Apply();

            Texture2D flippedTexture = FlipTexture(texture); // see function below. Used to flip the image - for some reason the image is stored upside down when loaded.
            // The flipped copy is what gets cached, so a cache hit returns the same orientation as
            // a fresh load.
            avatarCache[steamIdText] = flippedTexture;
            OnAvatarLoaded(flippedTexture);
        }

        static void ImageLoadedCallback(AvatarImageLoaded_t param)
        {
            if (callbacks == null || callbacks.Count <= 0) 
                return;
            
            // Only the first queued request whose SteamID matches the event is served; other
            // requests for the same ID stay queued until a later event.
            int index = -1;

            for (int i = 0; i < callbacks.Count; i++)
            {
                if (callbacks[i].ImageLoadedCallback(param))
                {
                    index = i;
                    break;
                }
            }

            if (index != -1) 
                callbacks.RemoveAt(index);
        }

        private static Texture2D FlipTexture(Texture2D original)
        {
            // Copies each pixel into a new texture with y mirrored: with height 184, row 0 becomes
            // row 183 and row 183 becomes row 0.
            Texture2D flipped = new Texture2D(original.width, original.height, TextureFormat.RGBA32, false);

            int width = original.width;
            int height = original.height;

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    Color originalPixel = original.GetPixel(x, y);
                    flipped.SetPixel(x, height - y - 1, originalPixel);
                }
            }

            flipped.Apply();

            return flipped;
        }

        public static void OnDestroy()
        {
            if (imageCallback != null) 
                imageCallback.Unregister();
        }

        /// <summary>
        /// Binds a queued avatar request to its SteamID so a shared load event can be routed to the
        /// right caller.
        /// </summary>
        internal struct EncapsulatedAvatarCallback
        {
            private string steamIdText;
            private CSteamID steamId;
            private Action<Texture> OnAvatarLoaded;

            public EncapsulatedAvatarCallback(string steamIdText, CSteamID steamId, Action<Texture> OnAvatarLoaded)
            {
                this.steamIdText = steamIdText;
                this.steamId = steamId;
                this.OnAvatarLoaded = OnAvatarLoaded;
            }
        
            public bool ImageLoadedCallback(AvatarImageLoaded_t param)
            {
                // False for events about other users lets the dispatcher keep searching; true
                // tells it this request is done and can be removed.
                if (steamId != param.m_steamID) return false;
            
                LoadAndSetAvatarImage(steamIdText, param.m_iImage, param.m_iWide, param.m_iTall, OnAvatarLoaded);
                return true;
            }
        }
    }
}
