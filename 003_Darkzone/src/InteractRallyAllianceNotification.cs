/*
 * Turns one rally notification's flat key/value fields into typed data: march and owner details,
 * start and destination, defender names, combat outcome and city figures. A CombatResult is then
 * built from this object. A final pass over every key collects rescued heroes, whose fields share
 * a uid suffix, and units, whose key suffix and numeric value go to Unit.Create together with the
 * march owner's uid.
 */
using BelsaNex.ClientFramework.Lang;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using System;
using System.Collections.Generic;

public class InteractRallyAllianceNotification : AllianceNotification
{
    public string subtype;
    public long marchId;
    public long ownerUid;
    public string ownerName;
    public int ownerIcon;
    public string allianceTag;
    public MarchIntent intent;
    public int startX;
    public int startY;
    public int destinationX;
    public int destinationY;

    // Attacker stats.
    public long heroUid;
    public string heroName;
    public long heroXp;
    public int heroIcon;

    // Defender stats.
    public long targetOwnerUid;
    public string targetOwnerName;
    public string targetAllianceTag;

    // Results.
    public CombatOutcome outcome;
    public CombatResult combatResult;

    // City/fortress stats.
    public long cityUid;
    public string citySubtype;
    public double? cityAttack;
    public int? cityDamage;
    public int? cityLifeRemaining;
    public string cityCoreSubtype;
    public int cityCoreLevel;

    // Rescued heroes.
    public List<MarchHero> rescuedHeroes;

    // Counter and Rebel units.
    public List<Unit> units;

    public InteractRallyAllianceNotification( Notification notification ) : base( notification )
    {
        subtype = ParseString( "subtype" );
        marchId = ParseLong( "id" );
        ownerUid = ParseLong( "owner_uid" );
        ownerName = ParseString( "owner_name" );
        ownerIcon = ParseInt( "owner_icon" );
        allianceTag = ParseString( "alliance_tag" );
        // Intent here and outcome below are plain int casts, so an unknown number becomes an
        // unnamed enum value instead of failing.
        intent = (MarchIntent) ParseInt( "intent" );
        startX = ParseInt( "start_x" );
        startY = ParseInt( "start_y" );
        destinationX = ParseInt( "destination_x" );
        destinationY = ParseInt( "destination_y" );
        targetOwnerUid = ParseLong( "target_owner_uid" );
        targetOwnerName = ParseString( "target_owner_name" );
        targetAllianceTag = ParseString( "target_alliance_tag" );
        outcome = (CombatOutcome) ParseInt( "outcome" );
        cityUid = ParseLong( "city_uid" );
        citySubtype = ParseString( "city_subtype" );
        // The city figures use AllowNull parsers, so each stays empty when the notification gives
        // no value.
        cityAttack = ParseDoubleAllowNull( "city_attack" );
        cityDamage = ParseIntAllowNull( "city_damage" );
        cityLifeRemaining = ParseIntAllowNull( "city_life_remaining" );
        cityCoreSubtype = ParseString( "city_core_subtype" );
        cityCoreLevel = ParseInt( "city_core_level" );

        // Runs after the field parsing above and is handed this object, so any field it reads is
        // already filled.
        combatResult = CombatResult.ParseNotification( this );

        // Heroes.
        rescuedHeroes = new List<MarchHero>( 0 );

        // Units.
        units = new List<Unit>( 1 );

        // Walks the notification by index to get each key, then looks the value up by that key.
        int count = notification.Count();
        for( int i = 0; i < count; i++ )
        {
            string key = notification[i];
            string value = notification[key];
            // Only the name key builds a hero, so each hero is added once; its other fields are
            // fetched with the same uid suffix. Example: key rescued_hero_name_42 gives uid 42 and
            // reads rescued_hero_xp_42, rescued_hero_icon_42 and so on. A suffix that is not a
            // number makes long.Parse throw, which ends construction.
            if( key.StartsWithFast( "rescued_hero_name_" ) )
            {
                long heroUid = long.Parse( key.Substring( "rescued_hero_name_".Length ) );
                MarchHero hero = new MarchHero(
                        heroUid,
                        ParseString( "rescued_hero_name_" + heroUid ),
                        ParseLong( "rescued_hero_xp_" + heroUid ),
                        ParseInt( "rescued_hero_icon_" + heroUid ),
                        ParseLong( "rescued_hero_owner_uid_" + heroUid ),
                        ParseString( "rescued_hero_owner_name_" + heroUid ) );
                rescuedHeroes.Add( hero );
            }
            else if( key.StartsWithFast( "unit_" ) && !key.StartsWithFast( "unit_type_" ) )
            {
                string uid_and_state = key.Substring( "unit_".Length );
                Unit u = Unit.Create( uid_and_state, ownerUid, long.Parse( value ) );
                units.Add( u );
            }
        }
    }
}
