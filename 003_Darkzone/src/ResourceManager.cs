/*
 * Keeps a per-scene registry of resource maps, keyed by each map's resourceName, and offers static
 * lookups that views can call without holding a reference to it. Each static helper first finds
 * the current scene's manager through GetResourceManager. It then fetches one map by a fixed key,
 * casts it to the expected map type and asks it for one item by name, by index or by a name
 * derived from an enum. Maps must be registered through an Add overload before any lookup can find
 * them. A missing scene, map or name gives null rather than an error, so callers must handle null.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Core;
using UnityEngine;
using MeltaTro.Scene;
using MeltaTro.UI;
using BelsaNex.ClientUnity.Scene;
using BelsaNex.ClientFramework.Log;
using MeltaTro.Data;

/**
 * Loads, stores, and gives access to resources used by views.
 */
public class ResourceManager : MonoBehaviour 
{
    //Resource sets with the following keys store views for finished structures, ones under construction,
    //and the level numbers shown above structures.
    private static readonly string StructuresPrefabsKey = "structures_finished";
    private static readonly string ConstructionPrefabsKey = "structures_construction";
	private static readonly string StructureLevelNumbersPrefabsKey = "structure_level_numbers";
    /// <summary>
    /// The keys below name the maps for notification panels, tile info panels, marches, effects,
    /// structure upgrades and world meshes. The sprite, material and audio helpers further down
    /// pass their keys as inline strings instead, so a map's key can appear in either form.
    /// </summary>
    private static readonly string NotificationPanelPrefabsKey = "notification_panel_resources";
	private static readonly string TileInfoPanelPrefabsKey = "tile_info_panel_resources";
    private static readonly string MarchResourcesPrefabsKey = "march_resources";
    private static readonly string EffectPrefabsKey = "effect_resources";
    private static readonly string StructureResourcesPrefabsKey = "structure_resources";
    private static readonly string WorldResourceMeshesKey = "world_resource_meshes";

    /// <summary>
    /// Maps by name. Every entry comes from an Add overload, which uses the map's own resourceName
    /// as the key, so two maps with the same name cannot both be stored.
    /// </summary>
    public Dictionary<string, AbstractResourceMap> resources;
        
    public ResourceManager() 
    {
        // Created at construction so that Add and Get work as soon as the component exists.
        this.resources = new Dictionary<string, AbstractResourceMap>();
    }
        
    public AbstractResourceMap Get(string name) 
    {
        AbstractResourceMap resource = null;
        // TryGetValue leaves resource null when the name is absent, so an unknown name returns
        // null instead of throwing; a null name still throws from the dictionary.
        resources.TryGetValue(name, out resource);
        return resource;
    }

    public T Get<T>(string name) where T : AbstractResourceMap
    {
        AbstractResourceMap resource = null;
        resources.TryGetValue(name, out resource);
        // The explicit cast keeps null as null, but a map of an unrelated type stored under this
        // name throws InvalidCastException. Each key must therefore always hold the type its
        // helpers ask for.
        return (T)resource;
    }
		
    public void Add(AbstractResourceMap resourceMap) 
    {
        // Null maps and maps without a name are logged and skipped rather than stored, since a
        // null key cannot go into the dictionary.
        if(resourceMap == null)
        {
            LogUtils.LogError("Resource map is null");
            return;
        }
			
        if(resourceMap.resourceName == null)
        {
            LogUtils.LogError("Resource map name is null");
            return;
        }
			
        // Dictionary.Add throws ArgumentException when the name is already present, so each map
        // can be added only once per manager.
        resources.Add(resourceMap.resourceName, resourceMap);
    }
		
    /// <summary>
    /// Chosen over the general overload when the argument's static type is SpriteMap; it stores the
    /// map the same way and differs only in its log messages.
    /// </summary>
    public void Add(SpriteMap spriteMap) 
    {
        if(spriteMap == null)
        {
            LogUtils.LogError("Sprite map is null");
            return;
        }
			
        if(spriteMap.resourceName == null)
        {
            LogUtils.LogError("Sprite map name is null");
            return;
        }
			
        resources.Add(spriteMap.resourceName, spriteMap);
    }

	public static ResourceList GetStructureResource(StructureType structureType)
	{
		ResourceManager resourceManager = ResourceManager.GetResourceManager();
			
		if(resourceManager == null)
		{
			return null;
		}
			
		// Structure views live in one ResourceMap whose entries are keyed by the integer value of
		// the StructureType.
		ResourceMap resourceMap = resourceManager.Get<ResourceMap> (ResourceManager.StructuresPrefabsKey);

        if(resourceMap == null)
        {
            return null;
        }

		// The as cast returns null when the entry exists but is not a ResourceList, so a wrong
		// entry type looks like a missing resource rather than raising an exception.
		return resourceMap.GetResource ((int)structureType) as ResourceList;
	}

    public static ResourceList GetConstructionResource()
    {
        ResourceManager resourceManager = ResourceManager.GetResourceManager();

        if(resourceManager == null)
        {
            return null;
        }

        ResourceMap resourceMap = resourceManager.Get<ResourceMap> (ResourceManager.ConstructionPrefabsKey);

        if(resourceMap == null)
        {
            return null;
        }

        // This helper takes no structure type and always reads the entry at key 0 of the
        // construction map.
        return resourceMap.GetResource (0) as ResourceList;
    }

	public static Mesh GetWorldResourceMesh(int meshIndex)
	{
        ResourceManager resourceManager = ResourceManager.GetResourceManager();

        if(resourceManager == null)
        {
            return null;
        }

		MeshMap meshMap = resourceManager.Get<MeshMap> (ResourceManager.WorldResourceMeshesKey);

        if(meshMap == null)
        {
            return null;
        }

		return meshMap.GetByIndex(meshIndex);
	}

     public static GameObject GetStructureLevelNumber(int level)
    {
        ResourceManager resourceManager = ResourceManager.GetResourceManager();

        if(resourceManager == null)
        {
            return null;
        }

		SimpleResourceMap levelNumbers = resourceManager.Get<SimpleResourceMap> (ResourceManager.StructureLevelNumbersPrefabsKey);

        if(levelNumbers == null)
        {
            return null;
        }

        // Levels start at 1 while indexes start at 0, so level 1 reads index 0 and level 5 reads
        // index 4.
        return levelNumbers.GetByIndex(level - 1);
    }

	public static Sprite GetRewardSpriteResource(string spriteName)
	{
		return GetSpriteResource("reward_sprites", spriteName);
	}
		
	public static Sprite GetCurrencySpriteResource(string spriteName)
	{
		return GetSpriteResource("currency_sprites", spriteName);
	}
		
	public static Sprite GetLocationSpriteResource(string spriteName)
	{
		return GetSpriteResource("location_icon_sprites", spriteName);
	}

    public static Sprite GetMissionRaritySpriteResource(MissionRarityType rarityType, MissionCategoryType categoryType)
	{
		// The sprite name depends on both rarity and category, so the same rarity can map to
		// different icons for different mission categories.
		return GetSpriteResource("mission_rarity_icon_sprites", EnumUtils.GetMissionRaritySpriteName(rarityType, categoryType));
	}

    public static Sprite GetCurrencySpriteLargeResource(CurrencyType currencyType)
    {
        return GetCurrencySpriteLargeResource(EnumUtils.GetCurrencyLargeSpriteName(currencyType));
    }

    public static Sprite GetCurrencySpriteLargeResource(string spriteName)
    {
        return GetSpriteResource("currency_large_sprites", spriteName);
    }

    public static Sprite GetCurrencySpriteResource(CurrencyType currencyType)
    {
        return GetCurrencySpriteResource(EnumUtils.GetCurrencySpriteName(currencyType));
    }

	public static Sprite GetAllianceCacheSpriteResource(AllianceCacheType allianceCacheType)
	{
		return GetSpriteResource("alliance_cache_sprites", EnumUtils.GetAllianceCacheSpriteName(allianceCacheType));
	}

    public static Sprite GetAllianceCacheSpriteResource(string spriteName)
    {
        return GetSpriteResource("alliance_cache_sprites", spriteName);
    }
		
	public static Sprite GetDropshipSpriteResource(string spriteName)
	{
		return GetSpriteResource("dropships_sprites", spriteName);
	}
		
	public static Sprite GetDropshipSpriteResource(CarrierType carrierType, int level, bool forward)
	{
        ResourceManager resourceManager = ResourceManager.GetResourceManager();

        if(resourceManager == null)
        {
            return null;
        }

		DropshipSprites dropshipMarchSprites = resourceManager.Get<DropshipSprites>("dropships_march_sprites");

		if(dropshipMarchSprites == null)
		{
			return null;
		}
	
		// Dropship march sprites use their own map type, which picks a sprite from carrier type,
		// level and facing instead of from a sprite name.
		return dropshipMarchSprites.GetSprite(carrierType, level, forward);
	}
		
	public static Sprite GetMarchIntentSpriteResource(string spriteName)
	{
		return GetSpriteResource("march_objectives", spriteName);
	}
		
	public static Sprite GetMarchIntentSpriteResource(MarchIntent marchIntent)
	{	
		return GetMarchIntentSpriteResource(EnumUtils.GetMarchObjectiveSpriteName(marchIntent));
	}
		
	public static Sprite GetBattleReportSpriteResource(CombatResultSprites combatResultSprites)
	{	
		return GetBattleReportSpriteResource(EnumUtils.GetCombatResultsSpriteName(combatResultSprites));
	}

    public static Sprite GetBattleNotificationSpriteResource(CombatResultSprites combatResultSprites)
	{	
        // Notification results use their own name mapping but are read from the same
        // battle_report_sprites map as full battle reports.
        return GetBattleReportSpriteResource(EnumUtils.GetNotificationResultsSpriteName(combatResultSprites));
	}

    public static Sprite GetBattleReportSpriteResource(string spriteName)
	{
		return GetSpriteResource("battle_report_sprites", spriteName);
	}
		
	public static Sprite GetAllianceEmblemResource(int index)
	{	
		// Public entry point for emblems, which are looked up by position in the alliance_emblems
		// map rather than by name.
		return GetAllianceEmblemSpriteResource(index);
	}
		
	public static Sprite GetTitleSpriteResource(string spriteName)
	{
		return GetSpriteResource("title_sprites", spriteName);
	}
		
	public static Sprite GetTroopSpriteResource(string spriteName)
	{
		return GetSpriteResource("troop_sprites", spriteName);
	}
		
	public static Sprite GetInputFieldSpriteResource(string spriteName)
	{
		return GetSpriteResource("input_field", spriteName);
	}
		
	public static Sprite GetActionSpriteResource(string spriteName)
	{
		return GetSpriteResource("action_sprites", spriteName);
	}
		
	public static Sprite GetHeroLargeSpriteResource(string spriteName)
	{
		return GetSpriteResource("hero_large_sprites", spriteName);
	}
		
	public static Sprite GetHeroThumbnailSpriteResource(string spriteName)
	{
		return GetSpriteResource("hero_thumbnail_sprites", spriteName);
	}
		
	public static Sprite GetHeroPortraitSpriteResource(string spriteName)
	{
		return GetSpriteResource("hero_portrait_sprites", spriteName);
	}
		
	public static Sprite GetHeroOverlaySpriteResource(string spriteName)
	{
		return GetSpriteResource("hero_overlay_sprites", spriteName);
	}

	/// <summary>
	/// Private, so callers go through the StructureType overload, which returns null for types
	/// without an icon name.
	/// </summary>
	private static Sprite GetStructureIconSpriteResource(string spriteName)
	{
		return GetSpriteResource("structures_icons", spriteName);
	}
		
	public static Sprite GetButtonSpriteResource(string spriteName)
	{
		return GetSpriteResource("button_sprites", spriteName);
	}
		
	public static Sprite GetResearchIconSpriteResource(string spriteName)
	{
		return GetSpriteResource("research_icon_sprites", spriteName);
	}

	public static Sprite GetItemSpriteResource(string spriteName)
	{
		return GetSpriteResource("item_icon_sprites", spriteName);
	}
		
	public static Sprite GetHeroSkillIconSpriteResource(string spriteName)
	{
		return GetSpriteResource("hero_skill_icon_sprites", spriteName);
	}

    public static Sprite GetChallengeIconSpriteResource(string spriteName)
	{
		return GetSpriteResource("challenge_sprites", spriteName);
	}
		
	public static Sprite GetGearIconSpriteResource(string spriteName)
	{
		return GetSpriteResource("gear_sprites", spriteName);
	}
		
	private static Sprite GetAllianceEmblemSpriteResource(int index)
	{
		return GetSpriteResource("alliance_emblems", index);
	}

	public static Sprite GetEventSpriteResource(int index)
	{
		return GetSpriteResource("event_resources", index);
	}
		
	public static Sprite GetResearchUIResource(string spriteName)
	{
		return GetSpriteResource("research_ui_sprites", spriteName);
	}
		
	public static Sprite GetSiloUIResource(string spriteName)
	{
		return GetSpriteResource("silo_ui_sprites", spriteName);
	}
		
	public static Sprite GetAllianceIconSpriteResource(string spriteName)
	{
		return GetSpriteResource("alliance_icon_sprites", spriteName);
	}
			
	public static Sprite GetChatResource(string spriteName)
	{
		return GetSpriteResource("chat_sprites", spriteName);
	}
	
	public static Sprite GetPurchaseRewardSpriteResource(string spriteName)
	{
		return GetSpriteResource("reward_purchase_sprites", spriteName);
	}

    public static Sprite GetSocialIcon(string spriteName)
    {
        return ResourceManager.GetSpriteResource("social_icons", spriteName);
    }

	public static Sprite GetSpriteResource(string resourceName, string spriteName)
	{
        ResourceManager resourceManager = ResourceManager.GetResourceManager();
			
        if(resourceManager == null)
        {
            return null;
        }

		SpriteMap spriteMap = resourceManager.Get<SpriteMap> (resourceName);

        // A null sprite name is answered with null here before the map is asked.
        if(spriteMap == null || spriteName == null)
        {
            return null;
        }

		return spriteMap.GetSprite(spriteName);
	}

    public static Material GetMaterialResource(string resourceName, string materialName)
    {
        ResourceManager resourceManager = ResourceManager.GetResourceManager();
			
        if(resourceManager == null)
        {
            return null;
        }

		MaterialMap materialMap = resourceManager.Get<MaterialMap> (resourceName);

        // Same pattern as the sprite lookup: a missing material map or a null material name
        // returns null before GetMaterial is called.
        if(materialMap == null || materialName == null)
        {
            return null;
        }

		return materialMap.GetMaterial(materialName);
    }

	/// <summary>
	/// Index-based counterpart used for emblems and event images. There is no name to check, so the
	/// index goes straight to the map.
	/// </summary>
	public static Sprite GetSpriteResource(string resourceName, int index)
	{
        ResourceManager resourceManager = ResourceManager.GetResourceManager();

        if(resourceManager == null)
        {
            return null;
        }

		SpriteMap spriteMap = resourceManager.Get<SpriteMap> (resourceName);

        if(spriteMap == null)
        {
            return null;
        }

		return spriteMap.GetSprite(index);
	}
		
	public static Sprite GetStructureIconSpriteResource(StructureType structureType)
	{
		string name = EnumUtils.GetBuildingSpriteName(structureType);
		
		//If there is no image for that structure type, fail gracefully by returning null
		if(name == null)
		{
			return null;
		}
		
		return GetStructureIconSpriteResource(name);
	}
		
	public static Material GetGearMaterial(string materialName)
	{
		return GetMaterialResource("gear_materials", materialName);
	}

    public static MarchResources GetMarchResources()
    {
        ResourceManager resourceManager = ResourceManager.GetResourceManager();
			
        if(resourceManager == null)
        {
            return null;
        }
			
        // These getters return the whole typed map rather than one entry, and lookups inside it
        // are left to the caller.
        return resourceManager.Get<MarchResources>(MarchResourcesPrefabsKey);
    }

    public static StructureUpgradeResource GetStructureResources()
    {
        ResourceManager resourceManager = ResourceManager.GetResourceManager();
			
        if(resourceManager == null)
        {
            return null;
        }
			
        return resourceManager.Get<StructureUpgradeResource>(StructureResourcesPrefabsKey);
    }
		
	public static SiloWorldResources GetSiloResources()
	{
        ResourceManager resourceManager = ResourceManager.GetResourceManager();

        if(resourceManager == null)
        {
            return null;
        }
			
        return resourceManager.Get<SiloWorldResources>("silo_world_resources");
	}
		
	public static TileSelectionResources GetTileInfoPanelResources()
	{
        ResourceManager resourceManager = ResourceManager.GetResourceManager();

        if(resourceManager == null)
        {
            return null;
        }

		return resourceManager.Get<TileSelectionResources>(ResourceManager.TileInfoPanelPrefabsKey);
	}

	public static NotificationBoxResources GetNotificationPanelResources()
	{
		ResourceManager resourceManager = ResourceManager.GetResourceManager();

		if(resourceManager == null)
		{
			return null;
		}

		return resourceManager.Get<NotificationBoxResources>(ResourceManager.NotificationPanelPrefabsKey);
	}

    public static ResourceManager GetResourceManager()
    {
        // Every static helper resolves the manager here on each call, so each lookup uses whatever
        // scene is current at the moment of the call.
        GameSceneManager gameSceneManager = GameManager.GetSceneManagerHelper();
        // The scene is cast to AbstractScene, so a scene of another type throws here. No scene at
        // all gives null, which every helper passes on as null.
        AbstractScene abstractScene = (AbstractScene) gameSceneManager.GetScene();

        if(abstractScene != null)
        {
            return abstractScene.GetResourceManager();
        }

        return null;
    }

    public void Add(SoundFXMap soundFXMap) 
    {
        // Unlike the other Add overloads, this one has no checks or logging and stores the map
        // directly; a repeated name still throws from Dictionary.Add.
        resources.Add(soundFXMap.resourceName, soundFXMap);
    }

    public static AudioClip GetSoundFXResource(string audioClipName)
    {
        return GetAudioResource("sound_fx_map", audioClipName);
    }
        
    public static AudioClip GetVoiceFXResource(string audioClipName)
    {
        return GetAudioResource("voice_fx_map", audioClipName);
    }
        
    public static AudioClip GetAudioResource(string resourceName, string audioClipName)
    {
        ResourceManager resourceManager = ResourceManager.GetResourceManager();
			
        if(resourceManager == null)
        {
            return null;
        }
			
        SoundFXMap soundMap = resourceManager.Get<SoundFXMap>(resourceName);
			
        if(soundMap == null)
        {
            return null;
        }

        // Clips are found by name in a SoundFXMap. Sound effects and voice lines live in separate
        // maps, sound_fx_map and voice_fx_map.
        return soundMap.GetClip(audioClipName);
    }

    public static GameObject GetEffectResource(string effectName)
    {
        ResourceManager resourceManager = ResourceManager.GetResourceManager();

        if(resourceManager == null)
        {
            return null;
        }
			
        EffectMap effectMap = resourceManager.Get<EffectMap>(ResourceManager.EffectPrefabsKey);

        if(effectMap == null)
        {
            return null;
        }

        // Every effect comes from the single map under EffectPrefabsKey, looked up by name.
        return effectMap.GetEffect(effectName);
    }
}
