/*
 * Deployment tiers, with upper-case aliases sharing the same values.
 */
namespace BelsaNex.ClientFramework.Net.Common
{
public enum ServerType
{
    Dev,
    Staging,
    Live,
    DEV = Dev, STAGING = Staging, LIVE = Live
}

}
