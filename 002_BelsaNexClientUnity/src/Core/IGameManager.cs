/*
 * The central game manager contract. It exposes the network handler, the scene manager, the config
 * file and the logger, plus mold, asset bundle, legal consent and game information services, each
 * settable for injection. It hands out the current game session and raises OnSessionInitEvent for
 * it. StartGame, StopGame and QuitGame drive the game's lifecycle.
 */
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientUnity.Loading;
using BelsaNex.ClientUnity.Scene;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.AssetBundles;
using BelsaNex.ClientUnity.Config.Client;
using BelsaNex.ClientUnity.Data;

namespace BelsaNex.ClientUnity.Core {
  public interface IGameManager {

    event GameSessionChanged OnSessionInitEvent;

    NetworkHandler GetNetworkHandler();
    IMoldManager GetMoldManager();

    GameSceneManager GetSceneManager();

    ILegalConsentProvider GetLegalConsentProvider();
    void SetLegalConsentProvider(ILegalConsentProvider legalConsentProvider);

    IGameInformationProvider GetGameInformationProvider();
    IAssetBundleManager GetAssetBundleManager();

    /// <summary>
    /// These setters let the game replace the services that the getters above return.
    /// </summary>
    void SetGameInformationProvider(IGameInformationProvider provider);
    void SetGameSessionHandler(IGameSessionHandler sessionHandler);
    void SetMoldManager(IMoldManager moldManager);
    void SetInstanceManager(IInstanceManager instanceManager);
    void SetAssetBundleManager(IAssetBundleManager assetBundleManager);

    ConfigFile ConfigFile { get; set; }

    void SetLogger(ILogger logger);
    ILogger GetLogger();

    IGameSession GetGameSession();

    void StartGame();
    void QuitGame();
    void StopGame();
  }
}
