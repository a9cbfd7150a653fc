/*
 * World-map marker for a resource location. After the base setup, the first currency in the
 * location's set picks the large icon and one of six world meshes, and the level text shows the
 * location's level.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ResourceIndicator : LocationBaseCanvas  {
	
	public Image resourceIcon;
	public Image resourceIndicator;
	public MeshFilter resourceMeshFilter;
	public Text levelText;

	public override void SetLocation(Location location) {
		
		base.SetLocation(location);

		Currency currency = location.CurrencySet.First();
		CurrencyType currencyType = EnumUtils.GetCurrencyType(currency.Subtype);
		
		resourceIcon.sprite = ResourceManager.GetCurrencySpriteLargeResource(currencyType);

		levelText.text = location.Level.ToString();
		
		// The mesh index follows the currency: Food 0, Alloy 1, Oil 2, Tech 3, Neutronium 4,
		// Shards 5. Any other type keeps the current mesh.
		switch (currencyType)
		{
			case CurrencyType.Food:
				resourceMeshFilter.mesh = ResourceManager.GetWorldResourceMesh(0);
				break;
			case CurrencyType.Alloy:
				resourceMeshFilter.mesh = ResourceManager.GetWorldResourceMesh(1);
				break;
			case CurrencyType.Oil:
				resourceMeshFilter.mesh = ResourceManager.GetWorldResourceMesh(2);
				break;
			case CurrencyType.Tech:
				resourceMeshFilter.mesh = ResourceManager.GetWorldResourceMesh(3);
				break;
			case CurrencyType.Neutronium:
				resourceMeshFilter.mesh = ResourceManager.GetWorldResourceMesh(4);
				break;
			case CurrencyType.Shards:
				resourceMeshFilter.mesh = ResourceManager.GetWorldResourceMesh(5);
				break;
			default:
				break;
		}
		
	}

}
