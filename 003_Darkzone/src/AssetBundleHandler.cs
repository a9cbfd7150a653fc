/*
 * Base component for loaders that pull assets from a quality-specific asset bundle and then remove
 * themselves. Load awaits the subclass's LoadAssets and only then sets isLoaded. PostLoad is meant
 * to follow: it unloads the bundle for the same quality and destroys this component, so the
 * handler cannot be used again afterwards.
 */
using AssetBundles;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class AssetBundleHandler : MonoBehaviour {
	public string bundleNameHD;
	public string bundleNameMD;
	protected bool isLoaded;
	
	public IEnumerator Load(AssetBundles.AssetQuality quality) {
		LogUtils.Log(this.GetType() + ".Load() [quality="+quality+"]");
		yield return StartCoroutine(LoadAssets(quality));
		isLoaded = true;
		LogUtils.Log (this.GetType() + " Load completed [quality="+quality+"]");
	}
	
	public IEnumerator PostLoad(AssetBundles.AssetQuality quality) {
		LogUtils.Log(this.GetType() + ".PostLoad() [quality="+quality+"]");
		
		yield return UnityUtils.WaitEndOfFrame;

		AssetBundleManager.UnloadAssetBundle(AssetBundleType.Static, GetBundleName(quality));

		yield return UnityUtils.WaitEndOfFrame;
		Destroy(this);
	}

	protected string GetBundleName(AssetBundles.AssetQuality quality) {
		// Only High maps to the HD name; every other quality, Standard included, falls back to the
		// MD name.
		if (quality == AssetBundles.AssetQuality.High) {
			return bundleNameHD;
		} else {
			return bundleNameMD;
		}
	}
	
	protected abstract IEnumerator LoadAssets(AssetBundles.AssetQuality quality);

	/// <summary>
	/// A linear search that returns the first asset whose name matches exactly. It gives null when
	/// nothing matches, and also when the match is not a T, because as casts without throwing.
	/// </summary>
	protected T GetAssetByName<T>(string name, UnityEngine.Object[] assets) where T : UnityEngine.Object  {
		for (int i = 0; i < assets.Length; i++) {
			UnityEngine.Object asset = assets[i];
			if (name.Equals(asset.name)) {
				return asset as T;
			}
		}
		return null;
	}
}
