using System;
using System.Security.Cryptography;

namespace BelsaNex.ClientUnity.Utils
{
	public static class CommonTextUtils
	{
		private const int RandomKeyBytes = 16;

		/// <summary>
		/// A new login key: 32 hex digits from a cryptographic random source.
		/// </summary>
		public static string GenerateRandomKey()
		{
			byte[] bytes = new byte[RandomKeyBytes];
			using (RandomNumberGenerator random = RandomNumberGenerator.Create())
			{
				random.GetBytes(bytes);
			}
			return BitConverter.ToString(bytes).Replace("-", string.Empty).ToLowerInvariant();
		}

		/// <summary>
		/// True when the text is one or more digits and nothing else.
		/// </summary>
		public static bool IsNumeric(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] < '0' || text[i] > '9')
				{
					return false;
				}
			}
			return true;
		}
	}
}
