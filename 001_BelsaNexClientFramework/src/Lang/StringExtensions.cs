using System;

namespace BelsaNex.ClientFramework.Lang
{
	public static class StringExtensions
	{
		/// <summary>
		/// An ordinal prefix test: no culture rules, so it is cheap to call per tile or per key.
		/// </summary>
		public static bool StartsWithFast(this string value, string prefix)
		{
			return value != null && prefix != null && value.StartsWith(prefix, StringComparison.Ordinal);
		}
	}
}
