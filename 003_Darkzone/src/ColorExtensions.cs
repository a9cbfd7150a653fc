using UnityEngine;

public static class ColorExtensions {

	/// <summary>
	/// Gets a color from a RGB hex value. Useful for converting values from Photoshop.<br/>
	/// For example: #9933FF is RGB 153, 051, 255, so call using ColorExtensions.FromRGBHex(0x9933FF);.</summary>
	public static Color FromRGBHex(uint hexValue) {
		// Takes bits 16 to 23 for red, 8 to 15 for green and 0 to 7 for blue; any higher bits are
		// dropped and alpha is always opaque.
		byte r = (byte)((hexValue >> 16) & 0xFF);
		byte g = (byte)((hexValue >> 8) & 0xFF);
		byte b = (byte)((hexValue) & 0xFF);
		
		return new Color32(r, g, b, 255);
	}
	
}
