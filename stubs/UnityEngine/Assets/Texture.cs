// Part of the stand-in for the Unity engine: textures. Art is not loaded: a texture is a blank
// placeholder that keeps its size, format and the pixels code writes into it.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		Color32[] m_Pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			Resize(width, height);
			format = textureFormat;
		}
		internal Texture2D() : this(2, 2) { }

		public TextureFormat format { get; private set; }

		static Texture2D s_White;
		public static Texture2D whiteTexture
		{
			get
			{
				if (s_White == null)
				{
					s_White = new Texture2D(4, 4);
					s_White.SetPixels32(Array.ConvertAll(new Color32[16], c => (Color32)Color.white));
				}
				return s_White;
			}
		}

		void Resize(int w, int h)
		{
			width = w;
			height = h;
			m_Pixels = new Color32[Math.Max(0, w) * Math.Max(0, h)];
		}

		public Color GetPixel(int x, int y) => m_Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
				m_Pixels[y * width + x] = color;
		}
		public Color32[] GetPixels32() => (Color32[])m_Pixels.Clone();
		public void SetPixels32(Color32[] colors) => m_Pixels = (Color32[])colors.Clone();
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }

		// nothing is rendered: what a render target holds is not known, the pixels stay as they are
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

		// the raw bytes of an RGBA32 texture are its pixels; other formats are not decoded
		public void LoadRawTextureData(byte[] data)
		{
			if (format != TextureFormat.RGBA32 || data.Length < m_Pixels.Length * 4)
				return;
			for (int i = 0; i < m_Pixels.Length; i++)
				m_Pixels[i] = new Color32(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]);
		}

		// the image is not decoded: the texture takes the size that a PNG or JPEG header gives
		public bool LoadImage(byte[] data)
		{
			if (!ImageSize(data, out int w, out int h))
				return false;
			Resize(w, h);
			return true;
		}

		internal static bool ImageSize(byte[] data, out int w, out int h)
		{
			w = h = 0;
			if (data == null || data.Length < 24)
				return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				w = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				h = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
				return true;
			}
			if (data[0] == 0xFF && data[1] == 0xD8)
				for (int i = 2; i + 9 < data.Length;)
				{
					if (data[i] != 0xFF)
						return false;
					byte marker = data[i + 1];
					int length = data[i + 2] << 8 | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						h = data[i + 5] << 8 | data[i + 6];
						w = data[i + 7] << 8 | data[i + 8];
						return true;
					}
					i += 2 + length;
				}
			return false;
		}
	}

	public sealed class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
		public static RenderTexture GetTemporary(int width, int height) => new RenderTexture(width, height, 0);
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => new RenderTexture(width, height, depthBuffer);
		public static void ReleaseTemporary(RenderTexture temp) { }
		public bool Create() => true;
		public void Release() { }
	}

	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		DXT1 = 10,
		DXT5 = 12,
		PVRTC_RGB4 = 32,
		PVRTC_RGBA4 = 33,
		ETC_RGB4 = 34,
		ATC_RGB4 = 35,
		ATC_RGBA8 = 36,
		ETC2_RGB = 45,
		ETC2_RGBA8 = 47,
		ASTC_RGB_5x5 = 49,
		ASTC_RGBA_5x5 = 55
	}
}
