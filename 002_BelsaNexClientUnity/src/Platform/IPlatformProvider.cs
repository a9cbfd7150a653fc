/*
 * Checks a platform user against a player, and supplies the platform's device key.
 */
using BelsaNex.ClientUnity.Data.Interfaces;

namespace BelsaNex.ClientUnity.Platform {
  public interface IPlatformProvider {

    bool ValidatePlatformId(IPlatformUserData userData, IPlayer player);

    string GetPlatformDeviceKey();
  }
}
