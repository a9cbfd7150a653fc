/*
 * Drives quality-dependent asset loading for the AssetBundleHandler components on this GameObject.
 * Awake collects those handlers and registers this controller on the current GameScene, polling
 * when that scene is not ready yet. Start reads the chosen quality and, unless it is Standard,
 * runs Load. Load waits for the static manifest, runs every handler's Load, then every handler's
 * PostLoad, then frees unused assets. The phases must stay in this order, because PostLoad unloads
 * the bundles and destroys the handlers.
 */
using AssetBundles;
using BelsaNex.ClientUnity.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AssetBundles {
	public class AssetBundleController : MonoBehaviour
	{
		public AssetBundleHandler[] assetBundleHandlers;
		
		private void Awake()
		{
			// GetComponents searches only this GameObject, so handlers on child objects are not
			// collected.
			assetBundleHandlers = this.gameObject.GetComponents<AssetBundleHandler>();
			
			SetOnScene();
		}
		
		private void SetOnScene() {
			BelsaNex.ClientUnity.Scene.GameSceneManager sceneManagerHelper = GameManager.GetSceneManagerHelper();
			MeltaTro.Scene.GameScene gameScene = sceneManagerHelper.GetScene() as MeltaTro.Scene.GameScene;
			if (gameScene != null) {
				LogUtils.Log("Set AssetBundleController on GameScene");
				gameScene.assetBundleController = this;
			} else {
				LogUtils.Log("Starting coroutine to wait for GameScene");
				StartCoroutine(SetOnSceneRoutine());
			}
		}

		private IEnumerator SetOnSceneRoutine() {
			// Polls every half second with no limit, so it keeps running until a GameScene appears
			// or this component stops.
			while (true) {
				BelsaNex.ClientUnity.Scene.GameSceneManager sceneManager = GameManager.GetSceneManagerHelper();
				MeltaTro.Scene.GameScene scene = sceneManager.GetScene() as MeltaTro.Scene.GameScene;
				if (scene != null) {
					LogUtils.Log("Set AssetBundleController on GameScene");
					scene.assetBundleController = this;
					break;
				} else {
					LogUtils.Log("Ticking SetOnSceneRoutine null GameScene [scene=" + sceneManager.GetScene() + "]");
				}
				
				yield return UnityUtils.WaitHalfSecond;
			}
		}

		private void Start() {
			if (AssetBundleInitialiser.Instance != null) {
				AssetQuality quality = AssetBundleInitialiser.Instance.AssetQuality;
				// Standard quality loads nothing and leaves the assets already in the scene in
				// place.
				if (quality != AssetBundles.AssetQuality.Standard) {
					StartCoroutine(Load(quality));
				} else {
					LogUtils.Log("Using Standard Definition Assets");
				}
			} else {
				LogUtils.LogError("AssetBundleInitialiser.Instance is not set");
			}
		}
		
		private IEnumerator Load(AssetBundles.AssetQuality quality) {
			if (AssetBundleInitialiser.Instance != null) {
				// Rechecked once per frame with no timeout, so loading never starts if the
				// manifest never reports loaded.
				while (!AssetBundleInitialiser.Instance.IsManifestLoaded(AssetBundleType.Static)) {
					yield return null;
				}

				yield return StartCoroutine(LoadBundles(quality));
				yield return StartCoroutine(PostLoadBundles(quality));
				// Runs only after every PostLoad has finished, so assets left unreferenced once
				// the bundles are unloaded can be freed.
				Resources.UnloadUnusedAssets();
			} else {
				LogUtils.LogError("AssetBundleInitialiser.Instance is not set [quality="+quality+"]");
			}
		}

		private IEnumerator LoadBundles(AssetBundles.AssetQuality quality) {
			LogUtils.Log("LoadBundles [quality="+quality+"]");
			
			// Every handler starts at once, each StartCoroutine running until its first yield. The
			// loop below then waits on each coroutine in turn, so the phase ends only when the
			// slowest handler finishes.
			Coroutine[] coroutines = new Coroutine[assetBundleHandlers.Length];
			for (int i = 0; i < assetBundleHandlers.Length; i++) {
				Coroutine coroutine = StartCoroutine(assetBundleHandlers[i].Load(quality));
				coroutines[i] = coroutine;
			}

			foreach (Coroutine coroutine in coroutines) {
				yield return coroutine;
			}

			LogUtils.Log("Finished LoadBundles");
		}

		private IEnumerator PostLoadBundles(AssetBundles.AssetQuality quality) {
			LogUtils.Log("PostLoadBundles [quality="+quality+"]");

			Coroutine[] coroutines = new Coroutine[assetBundleHandlers.Length];
			for (int i = 0; i < assetBundleHandlers.Length; i++) {
				Coroutine coroutine = StartCoroutine(assetBundleHandlers[i].PostLoad(quality));
				coroutines[i] = coroutine;
			}

			foreach (Coroutine coroutine in coroutines) {
				yield return coroutine;
			}

			LogUtils.Log("Finished PostLoadBundles");
		}
	}
}
