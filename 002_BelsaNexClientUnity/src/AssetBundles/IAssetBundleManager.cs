/*
 * Declares the asset bundle manager contract. It steps through ManagerState phases, from manifest
 * download through bundle download to unpacking, and reports Complete or Skipped. It records a
 * user DownloadPermission and an AssetQuality. Two events tell listeners when a permission answer
 * arrives and when a state completes.
 */
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Common;

namespace BelsaNex.ClientUnity.AssetBundles {
  public delegate void DownloadPermissionConfirmation(IAssetBundleManager manager, DownloadPermission downloadPermission);
  public delegate void CompletedState(IAssetBundleManager manager, ManagerState state);

  public enum AssetQuality
  {
    None,
    Worst,
    Low,
    Medium,
    High
  }

  public enum ManagerState {
    Uninitialised,
    ManifestDownload,
    HeaderDownload,
    BundleDownload,
    AssetUnpacking,
    Complete,
    Skipped,
  }

  public enum DownloadPermission
  {
    Unset,
    Granted,
    Aborted,
    Denied,
  }

  public interface IAssetBundleManager {

    event DownloadPermissionConfirmation ReceivedDownloadPermission;
    event CompletedState CompletedState;

    /// <summary>
    /// None is the default value for an unset quality.
    /// </summary>
    AssetQuality AssetQuality { get; }
    ManagerState State { get; }
    DownloadPermission DownloadPermission { get; }

    /// <summary>
    /// Callers start a phase here, then use CheckStateComplete to learn whether it finished and
    /// CheckStateSucceeded to learn whether it worked.
    /// </summary>
    void StartState(ManagerState state);
    bool CheckStateComplete(ManagerState state);
    bool CheckStateSucceeded(ManagerState state);
  }
}
