// Stand-in for the Unity.IO.Compression plug-in (GZipStream, CompressionMode): hands on to .NET's
// System.IO.Compression, which does the same work.
using System.IO;

namespace Unity.IO.Compression
{
	public enum CompressionMode
	{
		Decompress,
		Compress
	}

	public class GZipStream : System.IO.Compression.GZipStream
	{
		public GZipStream(Stream stream, CompressionMode mode)
			: base(stream, mode == CompressionMode.Compress ? System.IO.Compression.CompressionMode.Compress : System.IO.Compression.CompressionMode.Decompress)
		{
		}
	}
}
