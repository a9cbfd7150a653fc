/*
 * Implements IPlatformProvider with fixed answers: GetPlatformDeviceKey returns null, and
 * ValidatePlatformId returns true without reading the user data or player.
 */
using BelsaNex.ClientUnity.Platform;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace Darkzone.Platform
{
    public class SteamPlatformProvider : IPlatformProvider
    {
        public SteamPlatformProvider()
        {
        }
        
        public string GetPlatformDeviceKey()
        {
            return null;
        }

        public bool ValidatePlatformId(IPlatformUserData userData, IPlayer player)
        {
            return true;
        }
    }
}
