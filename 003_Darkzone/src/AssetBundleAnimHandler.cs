/*
 * Replaces animator controllers with higher-quality ones taken from an asset bundle. LoadAssets
 * walks every set and every swap in order. For each swap it loads one GameObject by hdAnimName
 * from the static bundle chosen by quality, takes the controller off that GameObject's Animator,
 * and passes it to ReplaceAnimators to assign. Loads run one after another, each awaited before
 * the next starts. Null sets, swaps, assets or Animators are logged and skipped, and the loop goes
 * on.
 */
using AssetBundles;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AssetBundleAnimHandler : AssetBundleHandler
{
	public List<AnimSwapSet> animSwapSets;

	protected override IEnumerator LoadAssets(AssetBundles.AssetQuality quality) {
		System.Type gameObjectType = typeof(GameObject);
		string bundleName = GetBundleName(quality);
		for (int i = 0; i < animSwapSets.Count; i++) {
			AnimSwapSet set = animSwapSets[i];
			if (set != null) {
				for (int j = 0; j < set.animSwapDetails.Count; j++) {
					AnimSwap animSwap = set.animSwapDetails[j];
					if (animSwap != null) {
						AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(AssetBundleType.Static, bundleName, animSwap.hdAnimName, gameObjectType);
						// A null request ends the whole coroutine, so every later swap, in this
						// set and in later sets, keeps its current controller.
						if (request == null) {
							yield break;
						}
						yield return StartCoroutine(request);
						GameObject animHoldingPrefab = request.GetAsset<GameObject>();
						if (animHoldingPrefab != null) {
							Animator anim = animHoldingPrefab.GetComponent<Animator>();
							if (anim != null) {
								ReplaceAnimators(animSwap, anim.runtimeAnimatorController);
							} else {
								LogUtils.LogError("GameObject for texture [" + animSwap.hdAnimName + "] in Asset Bundle lacks Image component");
							}
						} else {
							LogUtils.LogError("Could not find GameObject for Texture [" + animSwap.hdAnimName + "] in Asset Bundle");
						}
					} else {
						LogUtils.LogError("AnimSwap in set is null [setName="+set.setName+", index="+j+"]");
					}
				}
			} else {
				LogUtils.LogError("AnimSwapSet is null [index="+i+"]");
			}
		}
	}

	/// <summary>
	/// Every animator in the list gets the same controller instance; null entries are logged by
	/// index and skipped.
	/// </summary>
	private void ReplaceAnimators(AnimSwap animSwap, RuntimeAnimatorController newAnimatorController) {
		for (int i = 0; i < animSwap.animators.Count; i++) {
			Animator anim = animSwap.animators[i];
			if (anim != null) {
				anim.runtimeAnimatorController = newAnimatorController;
			} else {
				LogUtils.LogError("Animator is null [index="+i+"]");
			}
		}
	}
}
