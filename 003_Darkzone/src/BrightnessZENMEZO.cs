/*
 * Image effect that runs each rendered frame through a brightness shader, passing the slider value
 * to it as _Bri. When the shader or platform is unsupported, the frame is copied through
 * unchanged.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Color Adjustments/Brightness (ZENMEZO)")]
public class BrightnessZENMEZO : PostEffectsBase
{
	[Range(-0.5f,  0.5f)]
	public float brightness = 0.0f;

	public Shader brightnessShader;
	private Material brightnessMaterial = null;

	public override bool CheckResources () {
        CheckSupport(false);

        brightnessMaterial = CheckShaderAndCreateMaterial(brightnessShader, brightnessMaterial);

        if (!isSupported)
            ReportAutoDisable ();
        return isSupported;
    }

	void OnRenderImage (RenderTexture source, RenderTexture destination)  {
        if (CheckResources() == false) 
        {
            // Copying source to destination keeps the frame visible while the effect cannot run.
            Graphics.Blit (source, destination);
            return;
        }
		
		RenderTexture scaledImage = destination;

		brightnessMaterial.SetFloat("_Bri", brightness);
	
        Graphics.Blit (source, scaledImage, brightnessMaterial);
    }
}
