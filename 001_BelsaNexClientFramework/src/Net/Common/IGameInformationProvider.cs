/*
 * Device, user and storage details; the HTTP command handler builds its parameters and server
 * address from it.
 */
namespace BelsaNex.ClientFramework.Net.Common
{
public interface IGameInformationProvider {

    string GetUserLanguageCode();

    string GetPlatform();

    string GetDeviceUid();

    string GetUserAgent();

    string GetPersistentPath();

    string GetLoginKey();

    string GetDataStorePath(string fileName);

    IServerEnvironment GetServerEnvironment();
}
}
