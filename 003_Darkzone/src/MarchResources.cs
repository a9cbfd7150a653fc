/*
 * Holds the sprite references used by march screens and maps march intents, NPC locations and
 * cities to icons and localized text. It also implements the sprite-swap hooks for five deployment
 * backgrounds (combat, alien, black ops, crashed dropship, friendly): each hook finds the field
 * currently holding one version of a sprite by reference comparison and replaces it with the other
 * version. The lookups depend only on the assigned fields and their arguments, and
 * GetOperationText is static, so it needs no instance.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.UI;
using MeltaTro.Data;
using UnityEngine;

public class MarchResources : AbstractResourceMap, ISpriteSwapHandler
{
    /// <summary>
    /// Deployment backgrounds; the combat, alien, black ops, crashed dropship and friendly fields
    /// are the ones the swap methods below can replace, backgroundMonster is not.
    /// </summary>
    [Header("Deployment Backgrounds")]
    public Sprite backgroundCombat;
    public Sprite backgroundAlien;
    public Sprite backgroundBlackOps;
    public Sprite backgroundCrashedDropship;
    public Sprite backgroundFriendly;
    public Sprite backgroundMonster;

    public Sprite deployHeroBackground;
    public Sprite deployHeroUnavailableBackground;

    /// <summary>
    /// Icons returned by GetIconForMarch and HandleAttackNpcIcon; NPC attacks on black ops and
    /// crashed dropship locations use the Flat variants.
    /// </summary>
    [Header("March Icons")]
    public Sprite iconScout;
    public Sprite iconRaid;
    public Sprite iconDestroy;
    public Sprite iconCaptureHero;
    public Sprite iconAlien;
    public Sprite iconBlackOps;
    public Sprite iconBlackOpsFlat;
    public Sprite iconCrashedDropship;
    public Sprite iconCrashedDropshipFlat;
    public Sprite iconCovertTestingStation;
    public Sprite iconCovertTestingStationCropped;
    public Sprite iconReinforce;
    public Sprite iconTrade;
    public Sprite iconGather;
    public Sprite iconContest;
    public Sprite iconTransfer;
    public Sprite iconBuild;
    public Sprite iconSecure;
	public Sprite iconRally;
    public Sprite iconNap;
    public Sprite iconHunt;

    /// <summary>
    /// City and outpost icons and backgrounds returned by GetCityIcon and GetCityBackground.
    /// </summary>
    [Space(10)]
    public Sprite iconCity;
    public Sprite iconOutpostStrategic;
    public Sprite iconOutpostHarvest;
    public Sprite iconDropship;
    public Sprite iconMonster;
    public Sprite iconCityBackground;
    public Sprite iconOutpostBackground;

    public Material defenderHueShift;
    public Material defenderHueShiftUI;
    public Material alienHueShift;
    public Material blackOpsHueShift;

    public Sprite iconAlienBackground;
    public Sprite iconAlienBackgroundMax;
    public Sprite iconBlackOpsBackground;
    public Sprite iconCrashedDropshipBackground;

    public Sprite iconOutpostBuildslotUnavailable;
    public Sprite iconOutpostBuildslotAvailable;

    public Sprite dropShipDividerFriendly;
    public Sprite dropShipDividerUnfriendly;
    public Sprite dropShipDividerNap;

    public Sprite dropShipShadowFriendly;
    public Sprite dropShipShadowUnfriendly;

    public Sprite iconNuke;
    public Sprite iconMothership;
    public Sprite iconMissiles;

    [Space(10)]
    public Sprite worldIconNAP;
    public Sprite worldIconAlliance;
    public Sprite worldIconCity;

    /// <summary>
    /// Asks Utils.SpriteSwap whether the given sprite is among the combat, alien and friendly
    /// backgrounds; only these three fields are passed.
    /// </summary>
    public bool HasSprite(Sprite checkSprite)
    {
        return Utils.SpriteSwap.HasSprite( checkSprite, backgroundCombat, backgroundAlien,  backgroundFriendly );
    }

    /// <summary>
    /// Same check by HD texture name, against the same three backgrounds.
    /// </summary>
    public bool HasHdSprite(UISpriteSwap spriteSwapDetails)
    {
        return Utils.SpriteSwap.HasHdSprite( spriteSwapDetails.hdTextureName, backgroundCombat, backgroundAlien,  backgroundFriendly );
    }

    /// <summary>
    /// Runtime swap: finds the background field whose current sprite is the swap's SD sprite and
    /// replaces it with the given sprite. Checks run in field order and stop at the first match; if
    /// none matches, nothing changes.
    /// </summary>
    public void OnSpriteSwap(UISpriteSwap swapDetails, Sprite sprite)
    {
        if (swapDetails.sdSprite == backgroundCombat)
        {
            Utils.SpriteSwap.Replace( sprite, ref backgroundCombat );
        }
        else if( swapDetails.sdSprite == backgroundAlien )
        {
            Utils.SpriteSwap.Replace( sprite, ref backgroundAlien );
        }
        else if( swapDetails.sdSprite == backgroundBlackOps )
        {
            Utils.SpriteSwap.Replace( sprite, ref backgroundBlackOps );
        }
        else if( swapDetails.sdSprite == backgroundCrashedDropship )
        {
            Utils.SpriteSwap.Replace( sprite, ref backgroundCrashedDropship );
        }
        else if( swapDetails.sdSprite == backgroundFriendly )
        {
            Utils.SpriteSwap.Replace( sprite, ref backgroundFriendly );
        }
    }

    /// <summary>
    /// If one of the five background fields currently holds the HD sprite, it is set back to the SD
    /// sprite and true is returned; false means no field holds it. The first match in field order
    /// wins.
    /// </summary>
    public bool EnsureSdSpriteUsed(UISpriteSwap spriteSwapDetails, Sprite hdSprite)
    {
        if (hdSprite == backgroundCombat)
        {
            Utils.SpriteSwap.ReplaceEditor( spriteSwapDetails.sdSprite, ref backgroundCombat );
            return true;
        }

        if (hdSprite == backgroundAlien)
        {
            Utils.SpriteSwap.ReplaceEditor( spriteSwapDetails.sdSprite, ref backgroundAlien );
            return true;
        }

        if( hdSprite == backgroundBlackOps )
        {
            Utils.SpriteSwap.ReplaceEditor( spriteSwapDetails.sdSprite, ref backgroundBlackOps );
            return true;
        }

        if( hdSprite == backgroundCrashedDropship )
        {
            Utils.SpriteSwap.ReplaceEditor( spriteSwapDetails.sdSprite, ref backgroundCrashedDropship );
            return true;
        }

        if (hdSprite == backgroundFriendly)
        {
            Utils.SpriteSwap.ReplaceEditor( spriteSwapDetails.sdSprite, ref backgroundFriendly );
            return true;
        }

        return false;
    }

    /// <summary>
    /// Inverse of EnsureSdSpriteUsed: the first field still holding the SD sprite is switched to
    /// the HD sprite and true is returned; false means no field matched.
    /// </summary>
    public bool EnsureHdSpriteUsed(UISpriteSwap spriteSwapDetails, Sprite hdSprite)
    {
        if (spriteSwapDetails.sdSprite == backgroundCombat )
        {
            Utils.SpriteSwap.ReplaceEditor( hdSprite, ref backgroundCombat );
            return true;
        }

        if (spriteSwapDetails.sdSprite == backgroundAlien)
        {
            Utils.SpriteSwap.ReplaceEditor( hdSprite, ref backgroundAlien );
            return true;
        }

        if( spriteSwapDetails.sdSprite == backgroundBlackOps )
        {
            Utils.SpriteSwap.ReplaceEditor( hdSprite, ref backgroundBlackOps );
            return true;
        }

        if( spriteSwapDetails.sdSprite == backgroundCrashedDropship )
        {
            Utils.SpriteSwap.ReplaceEditor( hdSprite, ref backgroundCrashedDropship );
            return true;
        }

        if ( spriteSwapDetails.sdSprite == backgroundFriendly )
        {
            Utils.SpriteSwap.ReplaceEditor( hdSprite, ref backgroundFriendly );
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reports a fixed count of one to AbstractResourceMap, regardless of how many sprites are
    /// assigned.
    /// </summary>
    public override int Count()
    {
        return 1;    
    }

    /// <summary>
    /// NPC attacks depend on the location subtype. Rally and JoinRally share one icon, and every
    /// intent not listed, such as AttackMarch or Prisoner, falls back to the raid icon.
    /// </summary>
    public Sprite GetIconForMarch(MarchIntent intent, string locationSubtype)
    {
        switch (intent)
        {
            case MarchIntent.AttackPlayerDestroy:
                return iconDestroy;
            case MarchIntent.AttackPlayerRaid:
                return iconRaid;
            case MarchIntent.AttackPlayerCapture:
                return iconCaptureHero;
            case MarchIntent.AttackNpc:
                return HandleAttackNpcIcon(locationSubtype);
            case MarchIntent.Gather:
                return iconGather;
            case MarchIntent.Delivery:
                return iconTrade;
            case MarchIntent.AttackScout:
                return iconScout;
            case MarchIntent.Contest:
                return iconContest;
            case MarchIntent.Transfer:
                return iconTransfer;
            case MarchIntent.Build:
                return iconBuild;
            case MarchIntent.Assist:
                return iconReinforce;
            case MarchIntent.Secure:
                return iconSecure;
            case MarchIntent.Rally:
                return iconRally;
            case MarchIntent.JoinRally:
                return iconRally;
            case MarchIntent.Hunt:
                return iconHunt;
        }
        // AttackMarch - Attack another players city
        return iconRaid;
    }

    /// <summary>
    /// A null or empty subtype returns the alien icon without parsing; otherwise the subtype's base
    /// type picks the icon, and any base type not listed also gives the alien icon.
    /// </summary>
    private Sprite HandleAttackNpcIcon(string locationSubtype)
    {
        if (string.IsNullOrEmpty(locationSubtype))
        {
            return iconAlien;
        }
        switch(EnumUtils.GetWorldLocationBaseType(locationSubtype))
        {  
            case WorldLocationBaseType.Aliens:
                return iconAlien;
            case WorldLocationBaseType.BlackOpsSector:
                return iconBlackOpsFlat;
            case WorldLocationBaseType.CrashedDropship:
                return iconCrashedDropshipFlat;
            case WorldLocationBaseType.CovertTestingStation:
				return iconCovertTestingStation;
        }
        
        return iconAlien;
    }

    /// <summary>
    /// Outposts get the outpost background, everything else the city background.
    /// </summary>
    public Sprite GetCityBackground(City city)
    {
        if (city.IsOutpost())
        {
            return iconOutpostBackground;
        }
        return iconCityBackground;
    }

    /// <summary>
    /// Harvest outposts get the harvest icon, any other outpost structure type the strategic icon,
    /// and non-outposts the city icon.
    /// </summary>
    public Sprite GetCityIcon(City city)
    {
        if (city.IsOutpost())
        {
            var outpost = city.GetOutpostStructure();
            if (outpost.StructureType == StructureType.HarvestOutpost)
            {
                return iconOutpostHarvest;
            }
            return iconOutpostStrategic;
        }
        return iconCity;
    }

    /// <summary>
    /// Only destroy, raid and capture-hero intents have a description; every other intent returns
    /// null, which callers must handle.
    /// </summary>
    public string GetOperationDescription(MarchIntent intent)
    {
        switch (intent)
        {
            case MarchIntent.AttackPlayerDestroy:
                return LanguageContext.GetScriptLanguageEntry("march_intent_description_destroy");
            case MarchIntent.AttackPlayerRaid:
                return LanguageContext.GetScriptLanguageEntry("march_intent_description_raid");
            case MarchIntent.AttackPlayerCapture:
                return LanguageContext.GetScriptLanguageEntry("march_intent_description_capture_hero");
        }
        return null;
    }

    /// <summary>
    /// Each listed intent maps to its own localization key; any other intent uses the default key,
    /// so the result is always a looked-up entry.
    /// </summary>
    public static string GetOperationText(MarchIntent intent)
    {
        switch (intent)
        {
            case MarchIntent.AttackMarch:
                return LanguageContext.GetScriptLanguageEntry("march_intent_combat");
            case MarchIntent.AttackPlayerDestroy:
                return LanguageContext.GetScriptLanguageEntry("march_intent_combat_destroy");
            case MarchIntent.AttackPlayerRaid:
                return LanguageContext.GetScriptLanguageEntry("march_intent_combat_raid");
            case MarchIntent.AttackPlayerCapture:
                return LanguageContext.GetScriptLanguageEntry("march_intent_combat_capture_hero");
            case MarchIntent.AttackNpc:
                return LanguageContext.GetScriptLanguageEntry("march_intent_combat_enemies");
            case MarchIntent.Gather:
                return LanguageContext.GetScriptLanguageEntry("march_intent_gather");
            case MarchIntent.Delivery:
                return LanguageContext.GetScriptLanguageEntry("march_intent_trade");
            case MarchIntent.Contest:
                return LanguageContext.GetScriptLanguageEntry("march_intent_capture");
            case MarchIntent.Transfer:
                return LanguageContext.GetScriptLanguageEntry("march_intent_troop_transfer");
            case MarchIntent.Build:
                return LanguageContext.GetScriptLanguageEntry("march_intent_build");
            case MarchIntent.Assist:
                return LanguageContext.GetScriptLanguageEntry("march_intent_reinforce");
            case MarchIntent.AttackScout:
                return LanguageContext.GetScriptLanguageEntry("march_intent_scout");
            case MarchIntent.Prisoner:
                return LanguageContext.GetScriptLanguageEntry("march_intent_prisoner_capture");
            case MarchIntent.Secure:
                return LanguageContext.GetScriptLanguageEntry("march_intent_secure");
            case MarchIntent.Rally:
                return LanguageContext.GetScriptLanguageEntry("march_intent_rally");
            case MarchIntent.JoinRally:
                return LanguageContext.GetScriptLanguageEntry("march_intent_join_rally");
            case MarchIntent.Hunt:
                return LanguageContext.GetScriptLanguageEntry("march_intent_hunt");
        }

        return LanguageContext.GetScriptLanguageEntry("march_intent_default");
    }
}
