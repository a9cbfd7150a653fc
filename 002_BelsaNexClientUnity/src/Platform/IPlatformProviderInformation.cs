/*
 * Supplies the array of platform providers available to the game.
 */
using BelsaNex.ClientUnity.Platform;

namespace BelsaNex.ClientUnity.Platform {
  public interface IPlatformProviderInformation {

    IPlatformProvider[] GetPlatformProviders();
  }
}
