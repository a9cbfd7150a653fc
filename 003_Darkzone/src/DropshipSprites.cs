using System;
using UnityEngine;

/// <summary>
/// The march sprites of the dropships, set in the inspector: for each carrier type one sprite a
/// carrier level, flying forward and flying back. A level past the last sprite shows the last one.
/// </summary>
public class DropshipSprites : AbstractResourceMap
{
	[Serializable]
	public class CarrierSprites
	{
		public CarrierType carrierType;
		public Sprite[] forward;
		public Sprite[] backward;
	}

	public CarrierSprites[] carriers;

	public override int Count()
	{
		return carriers != null ? carriers.Length : 0;
	}

	public Sprite GetSprite(CarrierType carrierType, int level, bool forward)
	{
		if (carriers == null)
		{
			return null;
		}

		for (int i = 0; i < carriers.Length; i++)
		{
			if (carriers[i].carrierType != carrierType)
			{
				continue;
			}

			Sprite[] sprites = forward ? carriers[i].forward : carriers[i].backward;
			if (sprites == null || sprites.Length == 0)
			{
				return null;
			}

			return sprites[Math.Max(Math.Min(level, sprites.Length - 1), 0)];
		}

		return null;
	}
}
