/*
 * The startup loading phases in order, from version check, consent and config through SDK init,
 * connect and data loading to asset unpacking and completion.
 */
namespace BelsaNex.ClientUnity.Loading {
  public enum LoadingState {
    Version,
    GetLegalConsent,
    Config,
    GetAssetDownloadConsent,
    SDKInit,
    Update,
    Connect,
    LoadGameData,
    ValidatePlatform,
    WaitForAssets,
    UnpackAssets,
    Complete,
  }
}
