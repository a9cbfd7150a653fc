using UnityEngine;

public class CityBackgroundLoader : MonoBehaviour {
	public MeshRenderer cityRenderer;
	public string texturePrefix;
	
	/// <summary>
	/// Devices under 1200 MB of system memory get the low-resolution city textures.
	/// </summary>
	void Awake()
	{
		// A memory size of zero or less is treated as unknown and gets the high set.
		if (SystemInfo.systemMemorySize <= 0)
		{
			//Factory function shouldnt fail here or you have bigger problems at hand so just default to high quality texture load quietly
			LoadCityTextures("High");
		}
		else if (SystemInfo.systemMemorySize < 1200)
		{
			LoadCityTextures("Low");
		}
		else
		{
			LoadCityTextures("High");
		}
	}
	
	/// <summary>
	/// The renderer needs at least six materials; each gets the texture named prefix plus a grid
	/// suffix plus the size, e.g. prefix0_1Low.
	/// </summary>
	void LoadCityTextures(string size)
	{
		cityRenderer.materials[0].mainTexture = Resources.Load(texturePrefix + "0_1" + size) as Texture;
		cityRenderer.materials[1].mainTexture = Resources.Load(texturePrefix + "1_1" + size) as Texture;
		cityRenderer.materials[2].mainTexture = Resources.Load(texturePrefix + "0_0" + size) as Texture;
		cityRenderer.materials[3].mainTexture = Resources.Load(texturePrefix + "1_0" + size) as Texture;
		cityRenderer.materials[4].mainTexture = Resources.Load(texturePrefix + "2_1" + size) as Texture;
		cityRenderer.materials[5].mainTexture = Resources.Load(texturePrefix + "2_0" + size) as Texture;
	}
}
