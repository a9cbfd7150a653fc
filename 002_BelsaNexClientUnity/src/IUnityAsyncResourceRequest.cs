/// <summary>
/// An async resource request that is started with LoadAsync, polled with Tick, and finished with
/// Complete.
/// </summary>
public interface IUnityAsyncResourceRequest {
  bool IsLoading();
  bool IsLoaded();

  void LoadAsync();

  bool Tick();

  void Complete();
}
