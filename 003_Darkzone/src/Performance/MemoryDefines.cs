using BelsaNex.ClientUnity.Core;
using UnityEngine;

namespace Performance
{
	/// <summary>
	/// Sorts the device into a memory tier by its system memory in megabytes.
	/// </summary>
	public static class MemoryDefines
	{
		public const int UltraHighMemoryMB = 6000;
		public const int HighMemoryMB = 3000;
		public const int MediumMemoryMB = 1500;

		public static MemoryAvailability DefineMemoryAvailability()
		{
			int memory = SystemInfo.systemMemorySize;
			if (memory >= UltraHighMemoryMB)
			{
				return MemoryAvailability.UltraHigh;
			}
			if (memory >= HighMemoryMB)
			{
				return MemoryAvailability.High;
			}
			if (memory >= MediumMemoryMB)
			{
				return MemoryAvailability.Medium;
			}
			return MemoryAvailability.Low;
		}
	}
}
