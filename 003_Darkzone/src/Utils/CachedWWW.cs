using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace Utils
{
    /// <summary>
    /// Fetches a texture by its address once: the first download is kept in a file under the
    /// persistent data path, and later fetches of the same address read that file.
    /// </summary>
    public class CachedWWW
    {
        public UnityWebRequest www;

        private readonly string url;

        public CachedWWW(MonoBehaviour owner, string url)
        {
            this.url = url;
        }

        /// <summary>
        /// Runs the request (from the cache file when there is one); www holds the finished request.
        /// </summary>
        public IEnumerator GetCachedTexture()
        {
            string path = GetCachePath(url);
            bool cached = File.Exists(path);

            www = UnityWebRequestTexture.GetTexture(cached ? new Uri(path).AbsoluteUri : url);
            yield return www.SendWebRequest();

            if (!cached && !www.isNetworkError && !www.isHttpError && www.downloadHandler.data != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, www.downloadHandler.data);
            }
        }

        private static string GetCachePath(string url)
        {
            byte[] hash = SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(url));
            return Path.Combine(Application.persistentDataPath, "www_cache", BitConverter.ToString(hash).Replace("-", "") + Path.GetExtension(new Uri(url).AbsolutePath));
        }
    }
}
