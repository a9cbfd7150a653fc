/*
 * Platform provider that returns a null device key and treats every platform user id as valid for
 * any player, with no checks.
 */
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Platform;
using UnityEngine;

namespace Scripts.Game.Platform {
    public class FacebookGameroomPlatformProvider : IPlatformProvider {
        public string GetPlatformDeviceKey() {
            return null;
        }

        public bool ValidatePlatformId(IPlatformUserData userData, IPlayer player) {
            return true;
        }
    }
}
