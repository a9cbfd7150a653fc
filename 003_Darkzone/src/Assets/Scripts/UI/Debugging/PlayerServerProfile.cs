/*
 * Holds one debug login profile: a display name, a login key and a hardware id, with plain getters
 * and setters.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Config.Client;
using MeltaTro.UI;
using BelsaNex.ClientUnity.UI;

namespace Assets.Scripts.UI.Debugging
{
    public class PlayerServerProfile
    {
        private string name;
        private string key;
        private string hwid;

        public PlayerServerProfile(string name, string key, string hwid)
        {
            this.name = name;
            this.key = key;
            this.hwid = hwid;
            // Only the constructor turns an empty hardware id into null, so a profile loaded with
            // an empty hwid matches lookups by null in PlayerServerProfileManager.GetProfile.
            // SetHardwareId does not do this.
            if (hwid != null && hwid.Equals(string.Empty)) this.hwid = null;
        }

        public void SetName(string name)
        {
            this.name = name;
        }

        public void SetKey(string key)
        {
            this.key = key;
        }

        public void SetHardwareId(string hwid)
        {
            this.hwid = hwid;
        }

        public string GetName()
        {
            return name;
        }

        public string GetKey()
        {
            return key;
        }

        public string GetHardwareId()
        {
            return hwid;
        }
    }
}
