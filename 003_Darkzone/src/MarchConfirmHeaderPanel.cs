/*
 * Fills the header of the march confirmation window: the source side comes from the march's
 * staging city and the current player, the destination side from whatever lies at the march's
 * destination coordinates, and the operation background from the march intent and the destination
 * tile. Populate is the public entry point; it writes the source fields and then calls
 * SetDestination, which calls SetBackground before it picks destination icons and labels.
 * Destination data is resolved in order: a realm city, an instant operation's home city, a
 * briefing rally, a world location, and finally the territory tile. The location block can
 * overwrite fields that the city or instant branches already wrote.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class MarchConfirmHeaderPanel : MonoBehaviour
{
    /// <summary>
    /// Only SetBackground assigns this sprite, choosing it from the march intent and the
    /// destination tile's base type.
    /// </summary>
    public Image operationBackground;

    public GameObject sourcePanel;
    public GameObject destinationPanel;

    public Image sourceIconBackground;
    public Image sourceIcon;
    public Image destinationIconBackground;
    public Image destinationIcon;

    public Text shortestDistanceLabel;

    public Text sourceOwnerName;
    public Text sourceDescription;
    public Text sourceCoordinates;

    public Text destinationOwnerName;
    public Text destinationDescription;
    public Text destinationCoordinates;

    /// <summary>
    /// These constants are localization keys passed to LanguageContext.GetScriptLanguageEntry; the
    /// owner label falls back to the unknown key when no owner or tile kind matches.
    /// </summary>
    [Translate("Unknown")]
    public const string unknown = "march_confirm_unknown";
    [Translate("Alien Activity")]
    public const string alienActivity = "march_confirm_alien_activity";
    [Translate("Resource Deposit")]
    public const string resourceDeposit = "march_confirm_resource_deposit";

    public MarchConfirmHeaderPanel()
    {
    }

    /// <summary>
    /// Expects a march with a staging city, since that city's name and icons are read directly; the
    /// source owner is always the current player, not an owner read from the march.
    /// </summary>
    public void Populate(March march)
    {
        // The distance label is hidden on every populate, and nothing in this class turns it back
        // on.
        shortestDistanceLabel.enabled = false;

        MarchResources marchResources = ResourceManager.GetMarchResources();

        Player player = Player.GetCurrentPlayer();
        City sourceCity = march.GetStagingCity();

        // Source Info

        sourceIconBackground.sprite = marchResources.GetCityBackground(sourceCity);
        // Setting the material to null makes this reused Image render with the default UI material
        // rather than one assigned earlier.
        sourceIconBackground.material = null;

        sourceIcon.sprite = marchResources.GetCityIcon(sourceCity);
        sourceIcon.material = null;

        sourceOwnerName.text = player.GetDisplayName();
        sourceDescription.text = sourceCity.GetDisplayName();
        // Coordinates are formatted with no spaces, e.g. StartX 120 and StartY 45 give "(120,45)".
        sourceCoordinates.text = "(" + march.StartX + "," + march.StartY + ")";

        // Destination Info

        SetDestination(march);
    }

    /// <summary>
    /// Picks the background in tiers: friendly intents first, then unit or monster destination
    /// tiles by base type, then hostile intents, then friendly as the fallback. For example, a
    /// Gather march to a monster tile gets backgroundFriendly because the intent check wins, while
    /// another non-friendly intent to the same tile gets a tile-based background even if it is not
    /// hostile.
    /// </summary>
    private void SetBackground(March march, Location destinationLocation)
    {
        MarchResources marchResources = ResourceManager.GetMarchResources();

        // These six intents are tested before the tile, so they keep the friendly background even
        // when the destination is a unit or monster tile.
        if (march.Intent == MarchIntent.Transfer ||
            march.Intent == MarchIntent.Build ||
            march.Intent == MarchIntent.Assist ||
            march.Intent == MarchIntent.Delivery ||
            march.Intent == MarchIntent.Gather ||
            march.Intent == MarchIntent.JoinRally)
        {
            operationBackground.sprite = marchResources.backgroundFriendly;
        }
        else
        {
            if (destinationLocation != null && (destinationLocation.IsUnitTile() || destinationLocation.IsMonsterTile()))
            {
                // The base type is derived from the location's Subtype; any type without its own
                // case, such as a plain monster, falls through to backgroundMonster.
                WorldLocationBaseType worldLocationBaseType = EnumUtils.GetWorldLocationBaseType(destinationLocation.Subtype);

                if (worldLocationBaseType == WorldLocationBaseType.Aliens)
                {
                    operationBackground.sprite = marchResources.backgroundAlien;
                }
                else if (worldLocationBaseType == WorldLocationBaseType.BlackOpsSector)
                {
                    operationBackground.sprite = marchResources.backgroundBlackOps;
                }
                else if (worldLocationBaseType == WorldLocationBaseType.CrashedDropship)
                {
                    operationBackground.sprite = marchResources.backgroundCrashedDropship;
                }
                else if (worldLocationBaseType == WorldLocationBaseType.CovertTestingStation)
                {
                    operationBackground.sprite = marchResources.backgroundCrashedDropship;
                }
                else
                {
                    operationBackground.sprite = marchResources.backgroundMonster;
                }
            }
            else if (MarchUtils.IsHostileIntent(march.Intent))
            {
                // Reached only when the intent is outside the friendly list and the destination is
                // missing or is neither a unit nor a monster tile.
                operationBackground.sprite = marchResources.backgroundCombat;
            }
            else
            {
                operationBackground.sprite = marchResources.backgroundFriendly;
            }
        }
    }

    /// <summary>
    /// Fills the destination side. Coordinates and the background are written first, so every path
    /// shows them, including the early return in the rally branch.
    /// </summary>
    private void SetDestination(March march)
    {
        MarchResources marchResources = ResourceManager.GetMarchResources();   

        // Either lookup can return null for the same coordinates, and the branches below depend on
        // which of them found something.
        RealmCity realmCity = MarchValidationUtils.GetDestinationCity(march.DestinationX, march.DestinationY);
        Location location = MarchValidationUtils.GetDestinationLocation(march.DestinationX, march.DestinationY);

        destinationCoordinates.text = "(" + march.DestinationX + "," + march.DestinationY + ")";

        SetBackground(march, location);

        if (realmCity != null)
        {
            City city = realmCity.city;
            Player player = realmCity.player;
            // A city without an owner counts as not friendly, so it gets the defender hue-shift
            // material below.
            bool isFriendly = player != null && player.IsFriendlyWith(Player.GetCurrentPlayer());

            destinationIconBackground.sprite = marchResources.GetCityBackground(city);
            destinationIconBackground.material = isFriendly ? null : marchResources.defenderHueShift;

            destinationIcon.sprite = marchResources.GetCityIcon(city);
            destinationIcon.enabled = true;
            destinationDescription.text = city.GetDisplayName();
            // The unknown key stands in for the owner when the realm city has no player.
            destinationOwnerName.text = player != null ? player.GetDisplayName() : LanguageContext.GetScriptLanguageEntry(unknown);
        }
        else if (march.IsInstant())
        {
            // instant operation already validates that we have our own city on this tile
            Player currentPlayer = Player.GetCurrentPlayer();
            // Shows the current player's home instead of the tile's contents; this branch runs
            // only when no realm city was found at the coordinates.
            City playerHome = currentPlayer.GetHome();

            destinationIconBackground.sprite = marchResources.GetCityBackground(playerHome);
            destinationIconBackground.material = null;

            destinationIcon.sprite = marchResources.GetCityIcon(playerHome);
            destinationIcon.enabled = true;
            destinationDescription.text = playerHome.GetDisplayName();
            destinationOwnerName.text = currentPlayer != null ? currentPlayer.GetDisplayName() : LanguageContext.GetScriptLanguageEntry(unknown);
        }
        else if (march.Intent == MarchIntent.JoinRally)
        {
            Player currentPlayer = Player.GetCurrentPlayer();
            // The rally lookup needs both an alliance and a non-empty rally cache. If no briefing
            // rally matches the coordinates, execution continues into the location and territory
            // blocks.
            if (currentPlayer.NetworkAlliance != null && currentPlayer.Controller.GetRallyCache().HasRallies())
            {
                Rally briefing = currentPlayer.Controller.GetRallyCache().GetBriefingRally(march.DestinationX, march.DestinationY);
                if (briefing != null)
                {
                    City city = briefing.GetSituationRoom().City;
                    Player player = city.Owner;

                    destinationIconBackground.sprite = marchResources.GetCityBackground(city);
                    destinationIconBackground.material = null;

                    destinationIcon.sprite = marchResources.GetCityIcon(city);
                    destinationIcon.enabled = true;
                    destinationDescription.text = city.GetDisplayName();
                    destinationOwnerName.text = player != null ? player.GetDisplayName() : LanguageContext.GetScriptLanguageEntry(unknown);
                    // Returning here keeps the location and territory blocks from replacing the
                    // situation room city's icon and labels.
                    return;
                }
            }
        }

        // Runs even after the realm-city or instant branches, so a non-null location replaces the
        // description and, depending on the tile kind, the icon and owner label they set.
        if (location != null)
        {
            // The location's Name is resolved as a server language key, unlike the script keys
            // used elsewhere in this class.
            destinationDescription.text = LanguageContext.GetServerLanguageEntry(location.Name);

            if (location.IsResourceTile())
            {
                // Only the first entry of the tile's CurrencySet decides which currency sprite is
                // shown.
                Currency depositedResourceType = location.CurrencySet.First();
                CurrencyType currencyType = EnumUtils.GetCurrencyType(depositedResourceType.Subtype);
                destinationIconBackground.sprite = ResourceManager.GetCurrencySpriteLargeResource(currencyType);
                destinationIconBackground.material = null;
                
                // Resource tiles show only the large currency sprite as the background; the
                // foreground icon is hidden.
                destinationIcon.enabled = false;

                destinationOwnerName.text = LanguageContext.GetScriptLanguageEntry(resourceDeposit);
            }
            else if (location.IsUnitTile()) 
            {
                if (location.HasUnits())
                {
                    // Four base types get their own icon pair and owner text; any other base type
                    // sets no destination fields here.
                    WorldLocationBaseType worldLocationBaseType = EnumUtils.GetWorldLocationBaseType(location.Subtype);

                    if (worldLocationBaseType == WorldLocationBaseType.Aliens)
                    {
                        destinationIconBackground.sprite = marchResources.iconAlienBackground;
                        destinationIcon.sprite = marchResources.iconAlien;
                        destinationIconBackground.material = null;

                        destinationIcon.enabled = true;

                        destinationOwnerName.text = LanguageContext.GetScriptLanguageEntry("march_confirm_alien_activity");
                    }
                    else if (worldLocationBaseType == WorldLocationBaseType.BlackOpsSector)
                    {
                        destinationIconBackground.sprite = marchResources.iconBlackOpsBackground;
                        destinationIcon.sprite = marchResources.iconBlackOps;
                        destinationIconBackground.material = null;

                        destinationIcon.enabled = true;

                        destinationOwnerName.text = LanguageContext.GetScriptLanguageEntry("human_activity_text");
                    }
                    else if (worldLocationBaseType == WorldLocationBaseType.CrashedDropship)
                    {
                        destinationIconBackground.sprite = marchResources.iconCrashedDropshipBackground;
                        destinationIcon.sprite = marchResources.iconCrashedDropship;
                        destinationIconBackground.material = null;

                        destinationIcon.enabled = true;

                        destinationOwnerName.text = LanguageContext.GetScriptLanguageEntry("rescue_troops_text");
                    }
                    else if (worldLocationBaseType == WorldLocationBaseType.CovertTestingStation)
                    {
                        // The covert testing station reuses the black ops background with its own
                        // cropped icon.
                        destinationIconBackground.sprite = marchResources.iconBlackOpsBackground;
                        destinationIcon.sprite = marchResources.iconCovertTestingStationCropped;
                        destinationIconBackground.material = null;

                        destinationIcon.enabled = true;

                        destinationOwnerName.text = LanguageContext.GetScriptLanguageEntry("acquire_blueprints_text");
                    }
                }
                else
                {
                    LogUtils.LogWarning("BlackOps destination not implemented.");
                }
            }
            else if (location.IsMonsterTile())
            {
                // Monster tiles reuse the city background, tinted with the UI variant of the
                // defender hue-shift material.
                destinationIconBackground.sprite = marchResources.iconCityBackground;
                destinationIcon.sprite = marchResources.iconMonster;
                destinationIconBackground.material = marchResources.defenderHueShiftUI;
                destinationIcon.enabled = true;
                destinationOwnerName.text = LanguageContext.GetScriptLanguageEntry("invader_text");
            }
            else
            {
                // Any other tile kind clears the icon and shows the unknown owner text.
                destinationIconBackground.sprite = marchResources.iconCityBackground;
                destinationIcon.sprite = null;
                destinationIconBackground.material = null;
                destinationIcon.enabled = false;
                destinationOwnerName.text = LanguageContext.GetScriptLanguageEntry(unknown);
            }
        }

        // This territory fallback runs only when no location and no realm city exist and the march
        // is not instant. A JoinRally march whose briefing lookup failed also ends up here when
        // the tile is empty.
        if (location == null && realmCity == null && !march.IsInstant())
        {
            TerritoryTile territoryTile = MarchValidationUtils.GetDestinationTerritory(march.DestinationX, march.DestinationY);
            // A missing territory tile counts as neutral. For example, a null tile gets no hue
            // shift and the neutral description, while an enemy-held tile gets defenderHueShift
            // and the enemy description.
            bool isFriendlyTerritory = territoryTile == null || territoryTile.IsNeutral() || territoryTile.IsFriendlyTerritory();

            destinationIconBackground.sprite = marchResources.iconOutpostBackground;
            destinationIconBackground.material = isFriendlyTerritory ? null : marchResources.defenderHueShift;

            destinationIcon.sprite = null;
            destinationIcon.enabled = false;

            destinationOwnerName.text = LanguageContext.GetScriptLanguageEntry(TextUtils.territoryString);
            if (territoryTile == null || territoryTile.IsNeutral())
            {
                destinationDescription.text = LanguageContext.GetScriptLanguageEntry(TextUtils.neutralString);
            }
            else if (territoryTile.IsFriendlyTerritory())
            {
                destinationDescription.text = LanguageContext.GetScriptLanguageEntry(TextUtils.friendlyString);
            }
            else
            {
                destinationDescription.text = LanguageContext.GetScriptLanguageEntry(TextUtils.enemyString);
            }
        }
    }
}
