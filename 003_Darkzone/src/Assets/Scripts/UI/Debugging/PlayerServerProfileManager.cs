/*
 * Keeps the list of debug login profiles and persists it as JSON in profiles.json under the game's
 * data store path. Get creates one shared instance lazily, and it starts empty. Load must be
 * called to read the file, and it replaces the whole list. Profiles are identified by their key
 * and hardware id pair. AddProfile and RemoveProfile raise ProfilesChanged through MessageQueue
 * when the list actually changes, while Load and Save raise nothing.
 */
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Core;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI.Debugging
{
    public class PlayerServerProfileManager
    {
        private static PlayerServerProfileManager instance;

        private List<PlayerServerProfile> profiles;

        public PlayerServerProfileManager()
        {
            profiles = new List<PlayerServerProfile>();
        }

        /// <summary>
        /// Raised with this manager as sender, only from AddProfile and RemoveProfile. Edits made
        /// through a profile's setters do not raise it.
        /// </summary>
        public event EventHandler ProfilesChanged;

        public void Load()
        {
            string path = GameInformation.Get().GetDataStorePath("profiles.json");
            Load(path);
        }

        public void Save()
        {
            string path = GameInformation.Get().GetDataStorePath("profiles.json");
            Save(path);
        }

        public void Load(string path)
        {
            // The list is cleared before reading, so a missing file, or a file without a profiles
            // array, leaves it empty.
            profiles.Clear();
            string data = FileUtils.ReadTextFile(path);
            if (data == null) return;

            JsonData jsonData = JsonUtils.ConvertToJsonData(data);
            JsonData jsonArray = jsonData.Get("profiles");
            if (jsonArray == null || !jsonArray.IsArray) return;

            // Entries are added as they are read, without the duplicate check that AddProfile
            // applies.
            for (int i = 0; i < jsonArray.Count; i++)
            {
                JsonData profileJson = jsonArray[i];
                string name = profileJson.Get("name").GetString(true);
                string hwid = profileJson.Get("hwid").GetString(true);
                string key = profileJson.Get("key").GetString(true);
                PlayerServerProfile profile = new PlayerServerProfile(name, key, hwid);
                profiles.Add(profile);
            }
        }

        public void Save(string path)
        {
            if (profiles == null || path == null) return;

            // The written shape is an object with a profiles array of objects holding name, hwid
            // and key strings, the same fields Load reads back.
            JsonWriter jsonWriter = new JsonWriter();
            jsonWriter.WriteObjectStart();
            jsonWriter.WritePropertyName("profiles");
            jsonWriter.WriteArrayStart();
            for (int i = 0; i < profiles.Count; i++)
            {
                PlayerServerProfile profile = profiles[i];
                jsonWriter.WriteObjectStart();

                jsonWriter.WritePropertyName("name");
                jsonWriter.Write(profile.GetName());

                jsonWriter.WritePropertyName("hwid");
                jsonWriter.Write(profile.GetHardwareId());

                jsonWriter.WritePropertyName("key");
                jsonWriter.Write(profile.GetKey());

                jsonWriter.WriteObjectEnd();
            }
            jsonWriter.WriteArrayEnd();
            jsonWriter.WriteObjectEnd();
            byte[] bytes = FileUtils.GetBytes(jsonWriter.ToString());
            FileUtils.Save(bytes, path);
        }

        public bool ContainsProfile(PlayerServerProfile profile)
        {
            return ContainsProfile(profile.GetKey(), profile.GetHardwareId());
        }

        public bool ContainsProfile(string key, string hardwareId)
        {
            return GetProfile(key, hardwareId) != null;
        }

        public PlayerServerProfile GetProfile(string key, string hardwareId)
        {
            for (int i = 0; i < profiles.Count; i++)
            {
                PlayerServerProfile profile = profiles[i];
                // Strings compare with ordinal Equals, null matches only null, and the name plays
                // no part. A stored profile with key K and a null hwid matches (K, null) but not K
                // with any id.
                if ((key == null && profile.GetKey() == null || (key != null && key.Equals(profile.GetKey())))
                    && ((hardwareId == null && profile.GetHardwareId() == null) || (hardwareId != null && hardwareId.Equals(profile.GetHardwareId())))) {
                    return profile;
                }
            }
            return null;
        }

        public void AddProfile(PlayerServerProfile profile)
        {
            // A profile whose key and hardware id pair is already present is dropped silently, and
            // no event is raised.
            if (!ContainsProfile(profile))
            {
                profiles.Add(profile);
                MessageQueue.Invoke(ProfilesChanged, this);
            }
        }

        public void RemoveProfile(PlayerServerProfile profile)
        {
            if (profiles.Remove(profile))
            {
                MessageQueue.Invoke(ProfilesChanged, this);
            }
        }

        public List<PlayerServerProfile> GetProfiles()
        {
            // Returns the live list, so callers see later changes and can change it without
            // raising ProfilesChanged.
            return profiles;
        }

        public static PlayerServerProfileManager Get()
        {
            if (instance == null)
            {
                instance = new PlayerServerProfileManager();
            }
            return instance;
        }
    }
}
