/*
 * Describes the target server; GetNetworkDestination is the prefix of every HTTP command URL.
 */
namespace BelsaNex.ClientFramework.Net.Common
{
public interface IServerEnvironment {

    ServerType GetServerType();

    string GetNetworkDestination();

    string GetAssetBundleExtension();

    bool IsDevEnvironment();

    string GetClientVersion();
}
}
