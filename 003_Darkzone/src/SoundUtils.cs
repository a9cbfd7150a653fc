/*
 * Maps game values to audio clips and switches global audio on or off. Each getter switches on a
 * march intent, currency type, number or unit subtype and loads a named voice or sound clip
 * through ResourceManager. A value without a clip returns null, so callers must handle null.
 * ToggleGameAudio mutes everything or restores the music and sound settings saved in PlayerPrefs,
 * and Linear01ToDB converts a linear level to decibels.
 */
using UnityEngine;
using System.Collections.Generic;

public static class SoundUtils
{
    #region WorldExplosions
    /// <summary>
    /// Names of the seven world explosion clips, indexed 0 to 6. The array is public and mutable.
    /// </summary>
    public static string[] WorldExplosions = new string[]
    {
        "ui_combat_explosion_1",
        "ui_combat_explosion_2",
        "ui_combat_explosion_3",
        "ui_combat_explosion_4",
        "ui_combat_explosion_5",
        "ui_combat_explosion_6",
        "ui_combat_explosion_7"
    };
    #endregion

    private static Dictionary<string, int> clipCounts;
    private static Dictionary<string, int> worldClipCounts;

    #region MarchStartedSound
    /// <summary>
    /// Scouting has its own clip. Every other combat, support, transfer and build intent shares the
    /// deployed clip, and Delivery uses the trade clip. Prisoner or any unlisted intent gets null.
    /// </summary>
    public static AudioClip GetMarchStartedSound(MarchIntent intent)
    {
        switch (intent)
        {
            case MarchIntent.AttackScout:
                return ResourceManager.GetVoiceFXResource("vo_march_scout_started");
            case MarchIntent.AttackMarch:
            case MarchIntent.AttackPlayerRaid:
            case MarchIntent.AttackPlayerDestroy:
            case MarchIntent.AttackPlayerCapture:
            case MarchIntent.AttackNpc:
            case MarchIntent.Assist:
            case MarchIntent.Gather:
            case MarchIntent.Contest:
            case MarchIntent.Secure:
            case MarchIntent.JoinRally:
            case MarchIntent.Rally:
                return ResourceManager.GetVoiceFXResource("vo_march_units_deployed");
            case MarchIntent.Transfer:
                return ResourceManager.GetVoiceFXResource("vo_march_units_deployed");

            case MarchIntent.Build:
                return ResourceManager.GetVoiceFXResource("vo_march_units_deployed");

            case MarchIntent.Delivery:
                return ResourceManager.GetVoiceFXResource("vo_march_trade_started");

            // Prisoner is listed explicitly but gets the same null as the default.
            case MarchIntent.Prisoner:
                return null;

            default:
                return null;
        }
    }
    #endregion


    #region MarchArrivedSound
    /// <summary>
    /// Only attacks, Rally included, plus Contest, Gather, Secure and Assist announce arrival.
    /// Scout, JoinRally, Transfer, Build, Delivery and Prisoner return null.
    /// </summary>
    public static AudioClip GetMarchArrivedSound(MarchIntent intent)
    {
        switch (intent)
        {
            case MarchIntent.AttackScout:
                return null;
            
            case MarchIntent.AttackMarch:
            case MarchIntent.AttackPlayerRaid:
            case MarchIntent.AttackPlayerDestroy:
            case MarchIntent.AttackPlayerCapture:
            case MarchIntent.AttackNpc:
            case MarchIntent.Rally:
                return ResourceManager.GetVoiceFXResource("vo_march_attack_arrived");
            case MarchIntent.Contest:
                return ResourceManager.GetVoiceFXResource("vo_march_capture_arrived");
            case MarchIntent.Gather:
                return ResourceManager.GetVoiceFXResource("vo_march_gather_arrived"); 
            case MarchIntent.Secure:
                return ResourceManager.GetVoiceFXResource("vo_march_secure_arrived"); 
            case MarchIntent.Transfer :
                return null;

            case MarchIntent.Build:
                return null;

            case MarchIntent.Delivery:
                return null;

            case MarchIntent.Assist:
                return ResourceManager.GetVoiceFXResource("vo_march_reinforcements_arrived");

            case MarchIntent.Prisoner:
                return null;


            case MarchIntent.JoinRally:
                return null;

            default:
                return null;
        }
    }
    #endregion

    #region MarchReturningSound
    /// <summary>
    /// Rally shares the attack clip, and Delivery plays the trade complete clip on the way back.
    /// Assist, Transfer, Build and Prisoner return null, and JoinRally also does through the
    /// default.
    /// </summary>
    public static AudioClip GetMarchReturningSound(MarchIntent intent)
    {
        switch (intent)
        {
            case MarchIntent.AttackScout:
                return ResourceManager.GetVoiceFXResource("vo_march_scout_returning");

            case MarchIntent.AttackMarch:
            case MarchIntent.AttackPlayerRaid:
            case MarchIntent.AttackPlayerDestroy:
            case MarchIntent.AttackPlayerCapture:
            case MarchIntent.AttackNpc:
            case MarchIntent.Rally:
                return ResourceManager.GetVoiceFXResource("vo_march_attack_returning");

            case MarchIntent.Contest:
                return ResourceManager.GetVoiceFXResource("vo_march_capture_returning");

            case MarchIntent.Gather:
                return ResourceManager.GetVoiceFXResource("vo_march_gather_returning");

            case MarchIntent.Transfer:
                return null;

            case MarchIntent.Build:
                return null;

            case MarchIntent.Delivery:
                return ResourceManager.GetVoiceFXResource("vo_march_trade_complete");

            case MarchIntent.Assist:
                return null;

            case MarchIntent.Prisoner:
                return null;

            case MarchIntent.Secure:
                return ResourceManager.GetVoiceFXResource("vo_march_secure_returning");
            default:
                return null;
        }
    }
    #endregion

    #region MarchCompleteSound
    /// <summary>
    /// Rally and JoinRally are not listed, so here they fall to the default and return null, unlike
    /// in the arrived and returning lookups. Transfer gets a complete clip, though it has no
    /// arrived or returning clip.
    /// </summary>
    public static AudioClip GetMarchCompleteSound(MarchIntent intent)
    {
        switch (intent)
        {
            case MarchIntent.AttackScout:
                return ResourceManager.GetVoiceFXResource("vo_march_scout_complete");

            case MarchIntent.AttackMarch:
            case MarchIntent.AttackPlayerRaid:
            case MarchIntent.AttackPlayerDestroy:
            case MarchIntent.AttackPlayerCapture:
            case MarchIntent.AttackNpc:
                return ResourceManager.GetVoiceFXResource("vo_march_attack_complete");

            case MarchIntent.Contest:
                return ResourceManager.GetVoiceFXResource("vo_march_capture_complete");

            case MarchIntent.Gather:
                return ResourceManager.GetVoiceFXResource("vo_march_gather_complete");

            case MarchIntent.Transfer:
                return ResourceManager.GetVoiceFXResource("vo_march_transfer_complete");

            case MarchIntent.Build:
                return null;

            case MarchIntent.Delivery:
                return null;

            case MarchIntent.Assist:
                return null;

            case MarchIntent.Prisoner:
                return null;

            case MarchIntent.Secure:
                return ResourceManager.GetVoiceFXResource("vo_march_secure_complete");

            default:
                return null;
        }
    }
    #endregion 

    #region CostInsufficientVO
    /// <summary>
    /// The five base resources share one generic clip. Shards, CasinoChips and Alliance each have
    /// their own, and any other currency type returns null.
    /// </summary>
    public static AudioClip GetCostInsufficientVoiceFX(CurrencyType type)
    {
        switch (type)
        {
            case CurrencyType.Tech:
            case CurrencyType.Food:
            case CurrencyType.Oil:
            case CurrencyType.Alloy:
            case CurrencyType.Neutronium:
                return ResourceManager.GetVoiceFXResource("vo_resources_insufficient");
            case CurrencyType.Shards:
                return ResourceManager.GetVoiceFXResource("vo_shards_insufficient"); 
            case CurrencyType.CasinoChips:
                return ResourceManager.GetVoiceFXResource("vo_casino_chips_insufficient"); 
            case CurrencyType.Alliance:
                return ResourceManager.GetVoiceFXResource("vo_alliance_credits_insufficient");
            default:
                return null;
        }
    }
    #endregion

    #region StorageFullVO
    /// <summary>
    /// Only the five base resources have storage clips, one each; any other currency type returns
    /// null.
    /// </summary>
    public static AudioClip GetStorageFullVoiceFX(CurrencyType type)
    {
        switch (type)
        {
            case CurrencyType.Tech:
                return ResourceManager.GetVoiceFXResource("vo_storage_full_tech");
            case CurrencyType.Food:
                return ResourceManager.GetVoiceFXResource("vo_storage_full_food");
            case CurrencyType.Oil:
                return ResourceManager.GetVoiceFXResource("vo_storage_full_oil");
            case CurrencyType.Alloy:
                return ResourceManager.GetVoiceFXResource("vo_storage_full_alloy");
            case CurrencyType.Neutronium:
                return ResourceManager.GetVoiceFXResource("vo_storage_full_neutronium");
            default:
                return null;
        }
    }
    #endregion

    #region CasinoSFX
    /// <summary>
    /// Notes 1 to 7 map to their numbered clips, and 0, negative values and values above 7 return
    /// null. These load through the sound FX lookup, not the voice one.
    /// </summary>
    public static AudioClip GetCasinoNoteSFX(int note)
    {
        switch (note)
        {
            case 1:
                return ResourceManager.GetSoundFXResource("ui_casino_note_1");
            case 2:
                return ResourceManager.GetSoundFXResource("ui_casino_note_2");
            case 3:
                return ResourceManager.GetSoundFXResource("ui_casino_note_3");
            case 4:
                return ResourceManager.GetSoundFXResource("ui_casino_note_4");
            case 5:
                return ResourceManager.GetSoundFXResource("ui_casino_note_5");
            case 6:
                return ResourceManager.GetSoundFXResource("ui_casino_note_6");
            case 7:
                return ResourceManager.GetSoundFXResource("ui_casino_note_7");
            default:
                return null;
        }
    }

    /// <summary>
    /// Tiers 1 to 3 map to numbered clips, and any other tier returns null.
    /// </summary>
    public static AudioClip GetCasinoUpSFX(int tier)
    {
        switch (tier)
        {
            case 1:
                return ResourceManager.GetSoundFXResource("ui_casino_up_1");
            case 2:
                return ResourceManager.GetSoundFXResource("ui_casino_up_2");
            case 3:
                return ResourceManager.GetSoundFXResource("ui_casino_up_3");
            default:
                return null;
        }
    }
    #endregion CasinoSFX

    #region UnitStartCompleteVO
    /// <summary>
    /// Matches the subtype string exactly and case-sensitively. Vehicle and air share a clip, both
    /// infantry subtypes share one, and the four defense subtypes share one. Any other or null
    /// subtype returns null, while a null type throws on the Subtype read.
    /// </summary>
    public static AudioClip GetUnitStartedSound(MeltaTro.Data.UnitType type)
    {
        switch (type.Subtype)
        {
            case "vehicle":
            case "air":
                return ResourceManager.GetVoiceFXResource("vo_units_vehicles_start");
            case "light_infantry":
            case "heavy_infantry":
                return ResourceManager.GetVoiceFXResource("vo_units_troops_start");
            case "basic_defense":
            case "advanced_defense":
            case "air_defense":
            case "experimental_defense":
                return ResourceManager.GetVoiceFXResource("vo_units_defences_start");
            default:
                return null;
        }
    }

    /// <summary>
    /// Uses the same subtype grouping as GetUnitStartedSound, with the complete clips instead.
    /// </summary>
    public static AudioClip GetUnitCompleteSound(MeltaTro.Data.UnitType type)
    {
        switch (type.Subtype)
        {
            case "vehicle":
            case "air":
                return ResourceManager.GetVoiceFXResource("vo_units_vehicles_complete");
            case "light_infantry":
            case "heavy_infantry":
                return ResourceManager.GetVoiceFXResource("vo_units_troops_complete");
            case "basic_defense":
            case "advanced_defense":
            case "air_defense":
            case "experimental_defense":
                return ResourceManager.GetVoiceFXResource("vo_units_defences_complete");
            default:
                return null;
        }
    }
    #endregion
    
    #region Game Audio On/Off
    /// <summary>
    /// Disabling stops music, mutes UI and world sound and zeroes both volumes without writing
    /// PlayerPrefs, so enabling can rebuild the saved state. When no preference is stored, each
    /// enabled flag defaults to 1 (on) and each volume to 0.5.
    /// </summary>
    public static void ToggleGameAudio(bool enabled)
    {
        // Either manager may be absent, and each is null-checked before use.
        var musicManager = MusicManager.Instance;
        var soundManager = SoundManager.instance;
        if (enabled)
        {
            // Music plays only while its preference is 1. When it is off, enabling leaves the
            // music untouched.
            if (musicManager != null && PlayerPrefs.GetInt(SettingsPanel.musicEnabledPrefKey, 1) == 1)
            {
                musicManager.Play();
            }
            if (soundManager != null)
            {
                // A stored flag of 1 means enabled, so only a stored 0 passes mute = true.
                soundManager.OnMuteUIToggle(PlayerPrefs.GetInt(SettingsPanel.soundFXEnabledPrefKey, 1) == 0);
                soundManager.Volume = PlayerPrefs.GetFloat(SettingsPanel.soundFXVolumePrefKey, .5f);

                soundManager.OnMuteWorldToggle(PlayerPrefs.GetInt(SettingsPanel.worldSoundFXEnabledPrefKey, 1) == 0);
                soundManager.WorldVolume = PlayerPrefs.GetFloat(SettingsPanel.worldSoundFXVolumePrefKey, .5f);
            }
        }
        else
        {
            if (musicManager != null)
            {
                musicManager.Stop();
            }
            if (soundManager != null)
            {
                // Both the mute state and the volume are overwritten, so both stay off until the
                // next enable restores them from PlayerPrefs.
                soundManager.OnMuteUIToggle(true);
                soundManager.OnMuteWorldToggle(true);
                soundManager.Volume = 0.0f;
                soundManager.WorldVolume = 0.0f;
            }
        }
    }

    #endregion

    /// <summary>
    /// Converts a linear gain to decibels with 20·log10. For example, 1 gives 0 dB, 0.5 about -6.02
    /// dB and 0.1 gives -20 dB. Zero, where log10 would give negative infinity, returns -80 dB, the
    /// same value 0.0001 produces. Inputs between 0 and 0.0001 still map below -80.
    /// </summary>
    public static float Linear01ToDB(float rawValue)
    {
        if (rawValue != 0f)
        {
            return 20f * Mathf.Log10(rawValue);
        }
        return -80f;
    }
}
