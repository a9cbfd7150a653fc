/*
 * A disposable game session contract. It exposes loading, resource, network event, watcher and
 * statistics services, plus the current player and server config. Init and LoadGame drive startup.
 * SceneInitEvent and PlayerInitEvent report progress, and IsDisposed tells whether the session has
 * been disposed.
 */
using System;
using BelsaNex.ClientUnity.Loading;
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Net.Event;
using BelsaNex.ClientUnity.Net.Session;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Data.Watcher;
using BelsaNex.ClientUnity.Data.Resource;

namespace BelsaNex.ClientUnity.Core {
  public interface IGameSession : IDisposable {

    event EventHandler SceneInitEvent;
    event EventHandler PlayerInitEvent;

    LoadingManager GetLoadingManager();
    ResourceProducer GetResourceProducer();
    NetworkEventHandler GetNetworkEventHandler();
    WatcherManager GetWatcherManager();
    NetworkStatistics GetNetworkStatistics();

    IPlayer GetPlayer();
    void SetPlayer(IPlayer player);

    ServerConfig GetServerConfig();
    void SetServerConfig(ServerConfig serverConfig);

    bool IsDisposed { get; }

    void Init();
    void LoadGame();
  }
}
