/*
 * Serializable value holding an image's width, height, silhouette flag and URL; ToString prints
 * all four.
 */
using System;

namespace Scripts.Facebook
{
	[Serializable]
	public struct FBImage
	{
		public int width;
		public int height;
		public bool is_silhouette;
		public string url;

		public override string ToString()
		{
			return "FBImage [width=" + width + ", height=" + height + ", is_silhouette=" + is_silhouette + ", url=" + url + "]";
		}
	}
}
