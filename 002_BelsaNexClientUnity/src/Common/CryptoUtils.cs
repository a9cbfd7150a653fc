using System.Security.Cryptography;
using System.Text;

namespace BelsaNex.ClientUnity.Common
{
	public static class CryptoUtils
	{
		/// <summary>
		/// The MD5 of data as lower case hex; null for null data.
		/// </summary>
		public static string GetMd5Hash(byte[] data)
		{
			if (data == null)
			{
				return null;
			}

			byte[] hash = MD5.HashData(data);
			var builder = new StringBuilder(hash.Length * 2);
			foreach (byte hashByte in hash)
			{
				builder.Append(hashByte.ToString("x2"));
			}

			return builder.ToString();
		}
	}
}
