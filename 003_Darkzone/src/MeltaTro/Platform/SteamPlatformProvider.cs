/*
 * Platform provider that supplies no device key (null) and accepts any platform user data as valid
 * for any player.
 */
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Platform;

namespace MeltaTro.Platform {
    public class SteamPlatformProvider : IPlatformProvider {
        public string GetPlatformDeviceKey() {
            return null;
        }

        public bool ValidatePlatformId(IPlatformUserData userData, IPlayer player) {
            return true;
        }
    }
}
