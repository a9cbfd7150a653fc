/*
 * Pairs a bundle name with its UnityWebRequest; only error can change after construction.
 */
using UnityEngine.Networking;

namespace AssetBundles
{
    public class DownloadingRequest
    {
        public readonly string assetBundleName;
        public readonly UnityWebRequest request;
        public string error;

        public DownloadingRequest(string assetBundleName, UnityWebRequest request)
        {
            this.assetBundleName = assetBundleName;
            this.request = request;
        }
    }
}
