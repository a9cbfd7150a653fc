// Part of the stand-in for the Unity engine: the image effects base of Unity's standard assets.
// Nothing is rendered, so OnRenderImage is never called; the support checks answer as a device
// that supports the effects.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class PostEffectsBase : MonoBehaviour
	{
		protected bool isSupported = true;

		public virtual bool CheckResources() => isSupported;

		protected bool CheckSupport(bool needDepth) => isSupported = true;

		protected void ReportAutoDisable()
		{
			Debug.LogWarning("The image effect " + ToString() + " has been disabled as it's not supported on the current platform.");
			enabled = false;
		}

		protected Material CheckShaderAndCreateMaterial(Shader s, Material m2Create)
		{
			if (s == null)
			{
				Debug.Log("Missing shader in " + ToString());
				enabled = false;
				return null;
			}
			if (m2Create != null && m2Create.shader == s)
				return m2Create;
			return new Material(s) { hideFlags = HideFlags.DontSave };
		}

		protected void Start() => CheckResources();
	}

	public class BlurOptimized : PostEffectsBase { }
}
