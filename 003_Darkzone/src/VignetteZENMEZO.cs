using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Darkens the edges of the world camera's picture; the combat panel turns it off while combat shows.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Camera/Vignette (ZENMEZO)")]
public class VignetteZENMEZO : PostEffectsBase
{
	[Range(0f, 1f)]
	public float intensity = 0.5f;

	public Shader vignetteShader;
	private Material vignetteMaterial = null;

	public override bool CheckResources () {
		CheckSupport(false);

		vignetteMaterial = CheckShaderAndCreateMaterial(vignetteShader, vignetteMaterial);

		if (!isSupported)
			ReportAutoDisable ();
		return isSupported;
	}

	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		if (CheckResources() == false)
		{
			Graphics.Blit (source, destination);
			return;
		}

		vignetteMaterial.SetFloat("_Intensity", intensity);
		Graphics.Blit (source, destination, vignetteMaterial);
	}
}
