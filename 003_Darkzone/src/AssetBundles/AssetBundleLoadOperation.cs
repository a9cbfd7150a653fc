/*
 * Defines bundle load operations that a coroutine can wait on directly, because each one
 * implements IEnumerator. MoveNext keeps the wait going until IsDone is true. Update starts
 * Unity's AssetBundleRequest once the sub-manager reports the bundle loaded. Its result tells the
 * caller whether more Update calls are needed. IsDone then follows that request, or ends early
 * when a download error is reported first. One concrete variant loads a single named asset; the
 * other loads all assets of a type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace AssetBundles
{
	public abstract class AssetBundleLoadOperation : IEnumerator
	{
		/// <summary>
		/// Yielding null lets Unity resume the waiting coroutine next frame, so MoveNext is checked
		/// once per frame.
		/// </summary>
		public object Current
		{
			get
			{
				return null;
			}
		}
		/// <summary>
		/// Only reports progress and never advances anything, so the operation finishes only if
		/// Update gets called.
		/// </summary>
		public bool MoveNext ()
		{
			return !IsDone ();
		}

		public void Reset()
		{
            // noop
		}

		/// <summary>
		/// Returns true while further calls are needed to get the request started.
		/// </summary>
		abstract public bool Update ();

		abstract public bool IsDone ();
	}

	public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
	{
		/// <summary>
		/// Gives the loaded asset as T, or null before completion or after a failure.
		/// </summary>
		abstract public T GetAsset<T>() where T : UnityEngine.Object;
	}

	public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
	{
		protected AssetBundleSubManager subManager;
		protected string assetBundleName;
		protected string assetName;
		protected string downloadingError;
		protected System.Type type;
		/// <summary>
		/// Null until the bundle is available; once it is set, Update does nothing more.
		/// </summary>
		protected AssetBundleRequest request = null;

		public AssetBundleLoadAssetOperationFull (AssetBundleSubManager subManager, string bundleName, string assetName, System.Type type)
		{
            this.subManager = subManager;
			assetBundleName = bundleName;
			this.assetName = assetName;
			this.type = type;
		}

		public override T GetAsset<T>()
		{
			// The as-cast yields null when the asset has another type, for example asking for a
			// Texture when a GameObject was loaded.
			if (request != null && request.isDone)
				return request.asset as T;
			else
				return null;
		}

		// Returns true if more Update calls are required.
		public override bool Update ()
		{
			if (request != null)
				return false;

			// Overwrites downloadingError on each call.
			LoadedAssetBundle bundle = subManager.GetLoadedAssetBundle(assetBundleName, out downloadingError);
			if (bundle != null)
			{
				request = bundle.m_AssetBundle.LoadAssetAsync (assetName, type);
				return false;
			}
			else
			{
				// No bundle and no error means the bundle is still downloading, so true asks for
				// another Update. An error returns false because IsDone will end the operation.
				return downloadingError == null;
			}
		}

		public override bool IsDone ()
		{
			// Return if meeting downloading error.
			// downloadingError might come from the dependency downloading.
			if (request == null && downloadingError != null)
			{
                LogUtils.LogError(downloadingError);
				return true;
			}

			return request != null && request.isDone;
		}
	}

	/// <summary>
	/// Same flow as the single-asset operation, but it asks the bundle for every asset of the given
	/// type.
	/// </summary>
	public class AssetBundleLoadAllAssetsAsyncOperation : AssetBundleLoadOperation
	{
        protected AssetBundleSubManager subManager;
        protected string assetBundleName;
		protected string downloadingError;
		protected System.Type type;
		protected AssetBundleRequest request = null;

		public AssetBundleLoadAllAssetsAsyncOperation (AssetBundleSubManager subManager, string bundleName, System.Type type)
		{
            this.subManager = subManager;
			assetBundleName = bundleName;
			this.type = type;
		}

        /// <summary>
        /// All loaded assets, or null until the request completes.
        /// </summary>
        public Object[] GetAssets ()
		{
			if (request != null && request.isDone)
                return request.allAssets;
			else
				return null;
		}

		// Returns true if more Update calls are required.
		public override bool Update ()
		{
			if (request != null)
				return false;

            LoadedAssetBundle bundle = subManager.GetLoadedAssetBundle(assetBundleName, out downloadingError);
			if (bundle != null)
			{
                request = bundle.m_AssetBundle.LoadAllAssetsAsync(type);
				return false;
			}
			else
			{
				return downloadingError == null;
			}
		}

		public override bool IsDone ()
		{
			// Return if meeting downloading error.
			// downloadingError might come from the dependency downloading.
			if (request == null && downloadingError != null)
			{
                LogUtils.LogError(downloadingError);
				return true;
			}

			return request != null && request.isDone;
		}
	}
}
